/*
 * A marker that follows the pointer's world position, 10 units in front of the main camera.
 */
using UnityEngine;

public class FocusBak : MonoBehaviour
{
    bool IsMouseDown;
    bool isFocusMode;
    // Update is called once per frame
    void Update()
    {
        // Update moves it every frame whatever the button state. CheckMouseInput would instead
        // move it on a press and while the button is held.
        SetPosition();
    }
    public void CheckMouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            IsMouseDown = true;
            var pos = Input.mousePosition;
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
        if (IsMouseDown)
        {
            SetPosition();
        }
    }

    private void SetPosition()
    {
        var pos = Input.mousePosition;
        pos.z = 10f;
        pos = Camera.main.ScreenToWorldPoint(pos);
        transform.position = pos;
    }
}
