/*
 * Moves the Scrollbar on this same object back to the end of its track.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollToTop : MonoBehaviour
{
    Scrollbar scrollbar;

    void Awake() {
        scrollbar = GetComponent<Scrollbar>();
    }

    public void repositionScrollbar () {
        // A value of 1 puts the handle at the far end of its range.
        scrollbar.value = 1;
        scrollbar.size = 0.085605233f;
    }
}
