/*
 * Turns the cannon each frame to follow ArrowManager's drag vector, limited to 75 degrees either
 * side of straight up.
 */
using UnityEngine;

public class Cannon : MonoBehaviour
{
    [SerializeField] GameObject Focus;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // atan2(x, y) measures from the y axis. A drag vector of (100, 100) gives 45, negated to
        // -45, a clockwise tilt.
        transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Clamp(Mathf.Atan2(FindObjectOfType<ArrowManager>().diffVector3.x, FindObjectOfType<ArrowManager>().diffVector3.y) * Mathf.Rad2Deg * -1f, -75, 75));
    }

    public Vector3 GetFocusRotationVector3()
    {
        return Focus.transform.position - this.transform.position;
    }

    public Vector3 GetFocusRotationVector2()
    {
        return this.transform.position - Focus.transform.position;
    }
}
