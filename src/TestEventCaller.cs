/*
 * Calls the assigned tracker's trigger once, when the object starts.
 */
using Percent.Event;
using UnityEngine;

public class TestEventCaller : MonoBehaviour
{
    public PercentTracker tracker;
    void Start()
    {
        tracker.trigger();
    }
}
