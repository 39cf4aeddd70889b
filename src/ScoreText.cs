/*
 * Destroys its own GameObject two seconds after it starts.
 */
using System.Collections;
using UnityEngine;

public class ScoreText : MonoBehaviour
{

    void Start()
    {
        StartCoroutine(Destroy());
    }

    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(2);
        Destroy(this.gameObject);
    }
}
