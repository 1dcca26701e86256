/*
 * Swaps the level between its real blocks and the hint layouts kept as children of this object.
 */
using UnityEngine;

/*
 * Enable next tile container if next hint value is requested
 */
public class HintsContainer : MonoBehaviour {
    private Block[] block;

	// Use this for initialization
	void Start () {
        // Every Block under the parent is captured once at Start, so blocks added later are not
        // toggled.
        block = transform.parent.gameObject.GetComponentsInChildren<Block>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// A positive num hides all real blocks and shows only the first num children: with num 2 and 4
    /// children, children 0 and 1 show. Zero or less restores the blocks and hides every hint.
    /// </summary>
    public void ShowHintsBlock(int num) {
        if (num > 0) {
            int _blockLen = block.Length;
            for (int i=0; i<_blockLen; ++i) {
                block[i].gameObject.SetActive(false);                
            }
            _blockLen = transform.childCount;
            for (int i=0; i<_blockLen; ++i) {
                if (i < num) {
                    transform.GetChild(i).gameObject.SetActive(true);
                } else {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        } else {
            int _blockLen = block.Length;
            for (int i=0; i<_blockLen; ++i) {
                block[i].gameObject.SetActive(true);                
            }
            _blockLen = transform.childCount;
            for (int i=0; i<_blockLen; ++i) {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
