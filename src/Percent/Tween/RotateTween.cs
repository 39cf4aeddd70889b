/*
 * Spins a UI element around its z axis while shown and hides it by making its Image transparent
 * when stopped. Awake caches the components and creates one coroutine, which enableRotation starts
 * or stops, so enableRotation must not run before Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Percent.Tween
{
    public class RotateTween : MonoBehaviour
    {
        public float rotationSpeed;

        private RectTransform thisTrans;
        private Image image;
        private IEnumerator rotateCoroutine;

        void Awake()
        {
            thisTrans = GetComponent<RectTransform>();
            image = GetComponent<Image>();
            // Restarting this same enumerator after a stop resumes its loop.
            rotateCoroutine = rotate();
        }

        public void enableRotation(bool isEnable)
        {
            if(isEnable == true)
            {
                StartCoroutine(rotateCoroutine);
                image.color = Color.white;
            }
            else
            {
                StopCoroutine(rotateCoroutine);
                image.color = Color.clear;
            }
        }

        IEnumerator rotate()
        {
            while(true)
            {
                // Turns by rotationSpeed degrees each frame, not per second.
                thisTrans.Rotate(0f, 0f, rotationSpeed);
                yield return null;
            }
        }
    }
}
