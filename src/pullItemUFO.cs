/*
 * Each frame, finds colliders on pullableLayer within pullRange. Player1 and Player2 objects that
 * have a Rigidbody and lie in a cone below this object along its up axis get their velocity
 * overwritten toward it, with extra upward lift. Holding S cuts the pull to 30%. When the object
 * is selected, a gizmo draws the cone.
 */
using UnityEngine;

public class pullItemUFO : MonoBehaviour
{
    public float pullSpeed = 5f; 
    public float pullRange = 5f; 
    public float pullAngle = 45f;  
    public float upwardForce = 2f; 

    public LayerMask pullableLayer;

    void Update()
    {
        Collider[] players = Physics.OverlapSphere(transform.position, pullRange, pullableLayer);

        foreach (Collider player in players)
        {
            if (player.CompareTag("Player1") || player.CompareTag("Player2"))
            {
                Rigidbody rb;
                if (player.TryGetComponent(out rb))
                {
                    // Points from the player to this object, so a player straight below has an
                    // angle of 0 to transform.up.
                    Vector3 pullDirection = (transform.position - player.transform.position).normalized;

                    float angleToUFO = Vector3.Angle(transform.up, pullDirection);

                    Debug.Log($"Checking {player.name}: Angle = {angleToUFO}, Distance = {Vector3.Distance(transform.position, player.transform.position)}");

                    if (angleToUFO <= pullAngle)
                    {
                        Debug.Log($"Pulling {player.name} to UFO!");

                        // Lift is added before scaling. For a player directly below, with the
                        // defaults, velocity is (up + 2·up)·5 = 15 upward.
                        Vector3 upwardMove = Vector3.up * upwardForce;

                        // The key is read globally, so holding S slows every pulled player at
                        // once.
                        if (Input.GetKey(KeyCode.S))
                        {
                            Debug.Log($"{player.name} กำลังกด S เพื่อต้านแรงดึง!");
                            rb.velocity = (pullDirection + upwardMove) * (pullSpeed * 0.3f);
                        }
                        else
                        {
                            rb.velocity = (pullDirection + upwardMove) * pullSpeed;
                        }
                    }
                }
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Vector3 coneBottom = transform.position - transform.up * pullRange;
        // Radius at distance pullRange is pullRange·tan(pullAngle). At 45° it equals pullRange,
        // which is 5 with the defaults.
        float coneRadius = pullRange * Mathf.Tan(Mathf.Deg2Rad * pullAngle);

        int segments = 24;
        for (int i = 0; i < segments; i++)
        {
            float angle1 = (float)i / segments * 360f;
            float angle2 = (float)(i + 1) / segments * 360f;

            Vector3 point1 = coneBottom + Quaternion.Euler(0, angle1, 0) * (Vector3.right * coneRadius);
            Vector3 point2 = coneBottom + Quaternion.Euler(0, angle2, 0) * (Vector3.right * coneRadius);

            Gizmos.DrawLine(point1, point2);
            Gizmos.DrawLine(transform.position, point1);
        }
    }
}
