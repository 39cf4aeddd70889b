/*
 * Touch-side IManageInput; every method here, Start and Update included, is empty.
 */
using UnityEngine;
using Interface;

public class ITouchInput : IManageInput
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void CheckInput()
    {
    }

    public void InputDetected()
    {
    }


}
