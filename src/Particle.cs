/*
 * Gives each spawned particle a three-second life: a coroutine started in Start turns off emission
 * and then destroys the GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Particle : MonoBehaviour
{
    
    void Start()
    {
        StartCoroutine(Destroy());
    }

    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(3);
        GetComponent<ParticleSystem>().enableEmission = false;
        Destroy(gameObject);
    }


}
