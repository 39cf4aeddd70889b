/*
 * A marker that jumps to the pointer's world position on each left press. ArrowManager's focus
 * mode calls it to play its enable and disable animations. Right and middle presses are only
 * logged.
 */
using UnityEngine;

public class Focus : MonoBehaviour
{
    bool IsMouseDown;
    bool isFocusMode;
    // Update is called once per frame
    void Update()
    {
        CheckMouseInput();
    }
    public void CheckMouseInput()
    {
        // With no main camera, no input is read and the marker stays where it is.
        if (Camera.main != null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                IsMouseDown = true;
                var pos = Input.mousePosition;
                // A z of 10 places the marker 10 units in front of the camera.
                pos.z = 10f;
                pos = Camera.main.ScreenToWorldPoint(pos);
                transform.position = pos;
            }
            if (Input.GetMouseButtonUp(0))
            {
                IsMouseDown = false;
            }
            if (Input.GetMouseButtonDown(1))
            {
                Debug.Log("Pressed secondary button.");
            }
            if (Input.GetMouseButtonDown(2))
            {
                Debug.Log("Pressed middle click.");
            }
        }
    }

    public void DisableAnimation()
    {
        GetComponent<Animator>().Play("FocusDisableAnimation");
    }

    public void EnableAnimation()
    {
        // The state names passed to Play must match the Animator's states exactly as spelled.
        GetComponent<Animator>().Play("FocusEnableAniamtion");
    }

    public void DisableSprite()
    {
        this.GetComponent<SpriteRenderer>().enabled = false;
    }

    public void EnableSprite()
    {
        this.GetComponent<SpriteRenderer>().enabled = true;
    }

    private void SetPosition()
    {
        var pos = Input.mousePosition;
        pos.z = 10f;
        pos = Camera.main.ScreenToWorldPoint(pos);
        transform.position = pos;
    }
}
