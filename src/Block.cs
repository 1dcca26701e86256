using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A block of the puzzle: dragged cell by cell, turned a quarter at a time by a double tap, and
/// highlighted while selected.
/// </summary>
public class Block : MonoBehaviour {
    public Dictionary<int, Block> _disabledShadowBlock = new Dictionary<int, Block>();
    public GameObject _highlight;

    public void SetSelected(bool selected) {
        _highlight.SetActive(selected);
    }

    public void DragTo(Vector3 step, bool animated) {
        transform.localPosition = transform.localPosition + step;
    }

    public void Rotate(int turns, bool animated) {
        transform.localRotation = Quaternion.Euler(0f, 90f * turns, 0f) * transform.localRotation;
    }
}
