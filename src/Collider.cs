/*
 * Logs the other object's name whenever a 2D collision with this one begins.
 */
using UnityEngine;

public class collider : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D col)
    {
        Debug.Log("Collision"+col.gameObject.name);
    }
}
