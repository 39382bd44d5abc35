/*
 * Moves the pusher's rigidbody back and forth on every physics step, between its start position
 * and the defaultPosition target, unless paused.
 */
using UnityEngine;

public class PusherView : MonoBehaviour
{
    [SerializeField]
    private Transform defaultPosition;
    private Vector3 originalPosition;
    public float moveSpeed = 0.25f;

    float timeLimit = 10.0f;
    float timeTracker = 0.0f;
    public bool paused = false;
    void Start()
    {
        MovingPusher();
    }

    private void MovingPusher()
    {
        originalPosition = transform.position;
    }
    private void FixedUpdate()
    {
        if (!paused)
        {
            // PingPong moves 0 to 1 and back. At speed 0.25 with +0.01 per step, one full cycle
            // takes 800 fixed steps.
            GetComponent<Rigidbody>().MovePosition(Vector3.Lerp(originalPosition, defaultPosition.position, Mathf.PingPong(timeTracker * moveSpeed, 1)));

            timeTracker += 0.01f;

            // Once past the ten-unit limit and back at the start, the counter resets so it stays
            // small.
            if (GetComponent<Rigidbody>().position == originalPosition && timeTracker > timeLimit)
            {
                timeTracker = 0;
            }
        }
    }
}
