/*
 * Sets draw order once at start: UI objects get a Canvas that overrides sorting, and other objects
 * copy the order onto their own and child renderers.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour {
    public int order = 0;
    public bool isUI = true;

    void Start () {
        if (isUI) {
            Canvas c = GetComponent<Canvas>();
            if (c == null) {
                c = gameObject.AddComponent<Canvas>();
            }
            // Without overrideSorting, a nested Canvas takes its parent's order and ignores
            // sortingOrder.
            c.overrideSorting = true;
            c.sortingOrder = order;
        } else {
            // Inactive children are skipped, and renderers added later keep their own order.
            Renderer[] list = GetComponentsInChildren<Renderer>();
            foreach (Renderer r in list) {
                r.sortingOrder = order;
            }
        }
    }
}
