/*
 * Draws a two-point aim line from the cannon. Each frame a 2D ray along this object's up axis
 * moves the end point to the first hit, skipping objects named Ball, TriggerBottom or
 * TriggerInBox. SetLine pins the end to an offset from Focus until ReleaseLine hands it back to
 * the raycast.
 */
using UnityEngine;

public class LineManager : MonoBehaviour
{
    private GameObject Focus;
    private GameObject Cannon;

    private Vector3[] Positions;

    private bool IsInterfered;

    void Start()
    {
        Focus = FindObjectOfType<Focus>().gameObject;
        Cannon = FindObjectOfType<Cannon>().gameObject;

        Positions = new Vector3[2];

        // The start point is read once here, so it stays where the cannon was at Start.
        Positions[0] = Cannon.transform.position;

    }

    void Update()
    {

        Vector3 Direction = transform.TransformDirection(Vector3.up); // Direction of ray


        RaycastHit2D hit = Physics2D.Raycast(gameObject.transform.position, Direction);

        // A line set by SetLine keeps its end until ReleaseLine.
        if (!IsInterfered && hit.collider != null && hit.transform.name != "Ball" && hit.transform.name != "TriggerBottom" && hit.transform.name != "TriggerInBox")
        {
            // With no hit, or when the first hit has one of the skipped names, the end keeps its
            // previous value.
            Positions[1] = hit.point;
        }

        GetComponent<LineRenderer>().SetPositions(Positions);



    }

    public void ReleaseLine()
    {
        IsInterfered = false;
    }

    public void SetLine(Vector3 position)
    {
        Positions[1] = Focus.transform.position + position - Cannon.transform.position;

        IsInterfered = true;
    }

    public void DisableLineCollider()
    {
        GetComponent<LineRenderer>().enabled = false;
    }

    public void EnableLineCollider()
    {
        GetComponent<LineRenderer>().enabled = true;
    }


    
}
