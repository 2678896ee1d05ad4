/*
 * Makes the object drift over the horizontal plane inside the camera view, bob up and down, and
 * spin around the vertical axis every frame. Any Rigidbody is made kinematic, so physics does not
 * fight the direct position writes.
 */
using UnityEngine;

public class FloatingRagdoll : MonoBehaviour
{
    public float floatSpeed = 0.5f;
    public float floatRange = 0.2f;
    public float floatFrequency = 1f;  
    public float bounceSpeed = 2f;  
    public float rotationSpeed = 10f;

    private Vector3 startPosition;
    private Rigidbody rb;
    private Vector3 velocity = Vector3.zero;

    public Camera mainCamera;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.isKinematic = true;
        }

        startPosition = transform.position;
        velocity = new Vector3(Random.Range(-floatSpeed, floatSpeed), 0, Random.Range(-floatSpeed, floatSpeed));
    }

    void Update()
    {
        HandleFloating();
        HandleRotation();
    }

    void HandleFloating()
    {
        Vector3 newPosition = transform.position + velocity * Time.deltaTime;
        Vector3 viewportPosition = mainCamera.WorldToViewportPoint(newPosition);

        // Bounces when the next position comes within 5% of a viewport edge. Viewport y is
        // answered by flipping world z, which assumes a camera looking down onto the plane.
        if (viewportPosition.x <= 0.05f || viewportPosition.x >= 0.95f)
        {
            velocity.x = -velocity.x;
        }
        if (viewportPosition.y <= 0.05f || viewportPosition.y >= 0.95f)
        {
            velocity.z = -velocity.z;
        }

        float yOffset = Mathf.Sin(Time.time * floatFrequency) * floatRange;

        // Height is set from startPosition each frame, so y never builds up drift.
        transform.position = new Vector3(newPosition.x, startPosition.y + yOffset, newPosition.z);
    }

    void HandleRotation()
    {
        transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
    }
}
