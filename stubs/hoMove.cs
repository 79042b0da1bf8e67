// Stand-in for the hoMove waypoint path mover: it moves its object forward at speed on scaled time,
// and can be paused, resumed and stopped for good.
using UnityEngine;

public class hoMove : MonoBehaviour
{
    public float speed;
    bool paused, stopped;

    void Update()
    {
        if (!paused && !stopped)
            transform.position = transform.position + transform.forward * (speed * Time.deltaTime);
    }

    public void Pause() => paused = true;

    /// <summary>Does nothing after Stop.</summary>
    public void Resume() => paused = false;

    public void Stop() => stopped = true;
}
