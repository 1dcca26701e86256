using System.Collections.Generic;
using UnityEngine;


/**
 * Trigger to make a tile invisible
 * !some bug is possible when using it, have a look at the block rendering inspector, add this script and rebuild the map
 */
public class InvisibleTrigger : MonoBehaviour {
    private Block _parentInvisibleBlock;
    private Dictionary<int, Block> _disabledShadowBlock = new Dictionary<int, Block>();
    
	// Use this for initialization
	void Start () {
        _parentInvisibleBlock = gameObject.GetComponentInParent<Block>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    
    /// <summary>
    /// Turns off shadows for blocks entering while this trigger's yaw rounds to 0 degrees, e.g. 40°
    /// gives 0.44, which rounds to 0.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        var _blockRotation = transform.rotation.eulerAngles.y / 90f;
        int _blockRotationInt = Mathf.RoundToInt(_blockRotation);
        if (_blockRotationInt < 1) {
            Renderer _renderer = other.gameObject.GetComponentInParent<Renderer>();
            if (_renderer) {
                _renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
            Block _block = other.gameObject.GetComponentInParent<Block>();
            if (_block) {
                // Records the block both here and on the parent block, keyed by instance ID so a
                // repeat entry does not add a duplicate.
                _disabledShadowBlock[_block.GetInstanceID()] = _block;
                _parentInvisibleBlock._disabledShadowBlock[_block.GetInstanceID()] = _block;
            }
        }
    }
    
    void OnTriggerStay(Collider other) {
        Block _block = other.gameObject.GetComponentInParent<Block>();
    }
    
    /// <summary>
    /// Exit restores shadows at any rotation, but removes the block from this trigger's own record
    /// only.
    /// </summary>
    void OnTriggerExit(Collider other) {
        Renderer _renderer = other.gameObject.GetComponentInParent<Renderer>();
        if (_renderer) {
            _renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        Block _block = other.gameObject.GetComponentInParent<Block>();
        if (_block) {
            _disabledShadowBlock.Remove(_block.GetInstanceID());
        }
    }
    
    public bool isTriggeredValidBlock() {
        return true;
    }

    public bool IsTriggeredAny() {
        return _disabledShadowBlock.Count > 0;
    }
}
