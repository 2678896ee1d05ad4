/*
 * Moves the object back and forth between pointA and pointB at constant speed, pausing waitTime
 * seconds at each end. A coroutine does the pause and then picks the other point as the target.
 */
using UnityEngine;
using System.Collections;

public class UFOController : MonoBehaviour
{
    public Transform pointA;
    public Transform pointB;
    public float speed = 3f;
    public float waitTime = 5f;

    private Vector3 targetPosition;
    private bool isWaiting = false;

    void Start()
    {
        targetPosition = pointA.position;
    }

    void Update()
    {
        // isWaiting stops movement and keeps a second wait coroutine from starting while one is
        // pending.
        if (!isWaiting)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);

            if (Vector3.Distance(transform.position, targetPosition) < 0.01f)
            {
                StartCoroutine(WaitAndSwitchTarget());
            }
        }
    }

    IEnumerator WaitAndSwitchTarget()
    {
        isWaiting = true;
        yield return new WaitForSeconds(waitTime);
        // Targets are captured when chosen, so moving a point only takes effect at the next
        // switch. The Vector3 comparison is approximate equality.
        targetPosition = (targetPosition == pointA.position) ? pointB.position : pointA.position;
        isWaiting = false;
    }

    private void OnDrawGizmos()
    {
        if (pointA != null && pointB != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(pointA.position, 0.2f);
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(pointB.position, 0.2f);
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(pointA.position, pointB.position);
        }
    }
}
