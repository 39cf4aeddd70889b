/*
 * Mouse-side IManageInput whose CheckInput and InputDetected have empty bodies.
 */
using UnityEngine;
using Interface;

public class IMouseInput : IManageInput
{

    public void CheckInput()
    {
    }

    public void InputDetected()
    {
    }
}
