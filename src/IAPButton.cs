using UnityEngine.Purchasing;
using UnityEngine;
using UnityEngine.UI;

/**
 * handle IAPs
 * align them in the list in unity
 */
public class IAPButton : MonoBehaviour
{
	public Text _iapLongDesc;
	public GameObject _iapBuyButton;	
	public string _iapId;
	public int _coinValue;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Runs each time the button is shown; an item whose store or product is not ready is hidden.
	/// </summary>
	private void OnEnable() {
		if (StoreManager.Instance.IsReady() && StoreManager.Instance.IsProductReady(_iapId)) {
			Debug.Log ("iap available " + _iapId);
			_iapLongDesc.enabled = true;
			_iapBuyButton.SetActive(true);
			Product _product = StoreManager.Instance.GetProduct(_iapId);
			// Fills the "$$$" and "###" placeholders; once replaced they are gone, so later calls
			// leave the text as it is.
			string _tmp = _iapLongDesc.text.Replace("$$$", _product.metadata.isoCurrencyCode);
			_tmp = _tmp.Replace("###", _product.metadata.localizedPrice.ToString());
			_iapLongDesc.text = _tmp;
		} else {
			Debug.Log ("iap unavailable " + _iapId);
			_iapLongDesc.enabled = false;
			_iapBuyButton.SetActive(false);
		}
	}

	private void OnDisable() {
	}

}
