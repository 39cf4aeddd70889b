/*
 * A pickup that adds one gold through DataManager and deactivates itself when a collider named
 * Ball enters its trigger.
 */
using UnityEngine;

public class Gold : MonoBehaviour, ICircle, IPropEntity
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        Debug.Log("Trigger Enter");
        if (col.name == "Ball")
        {
            Destroy();
        }
    }
    private void MoneyIncrease()
    {
        DataManager.GoldIncrease(1);
    }

    public void OnCollision(Collision2D col)
    {
    }

    public void Destroy()
    {
        MoneyIncrease();
        this.gameObject.SetActive(false);
    }

    public void OnCollide()
    {
    }

    public void CountDown()
    {
    }

    public void CheckCount()
    {
    }

    public void Init()
    {
    }

    public void Activate()
    {
    }
}
