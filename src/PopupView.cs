using UnityEngine;

/// <summary>
/// Popups of the level menu, played on the object's Animator.
/// </summary>
public class PopupView : MonoBehaviour {
    public void OnRatePopUp() {
        GetComponent<Animator>().Play("RatePopup.Show");
    }
}
