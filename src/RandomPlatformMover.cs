using UnityEngine;

/// <summary>
/// Alternates idle and moving phases of random length. While moving it shuttles along x between
/// startX + moveDistance and startX − moveDistance, and it carries bodies touching it along with
/// it.
/// </summary>
public class RandomPlatformMover : MonoBehaviour
{
    public float speed = 2f;
    public float moveDistance = 3f;
    public float idleTime = 5f;
    public float moveTime = 2f;

    private Vector3 startPosition;
    private float timer;
    private bool isMoving;
    private bool movingRight = true;
    private Vector3 lastPosition;
    private Vector3 platformVelocity;

    void Start()
    {
        startPosition = transform.position;
        lastPosition = transform.position;
        SetRandomIdleTime();
    }

    void Update()
    {
        timer -= Time.deltaTime;

        if (isMoving)
        {
            MovePlatform();

            if (timer <= 0)
            {
                isMoving = false;
                SetRandomIdleTime();
            }
        }
        else
        {
            if (timer <= 0)
            {
                isMoving = true;
                SetRandomMoveTime();
            }
        }

        // Measured from this frame's displacement, so it is zero while idle.
        platformVelocity = (transform.position - lastPosition) / Time.deltaTime;
        lastPosition = transform.position;
    }

    void MovePlatform()
    {
        float targetX = movingRight ? startPosition.x + moveDistance : startPosition.x - moveDistance;
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetX, transform.position.y, transform.position.z), speed * Time.deltaTime);

        // Direction flips within 0.01 of the target. A phase that ends mid-way resumes in the same
        // direction later.
        if (Mathf.Abs(transform.position.x - targetX) < 0.01f)
        {
            movingRight = !movingRight;
        }
    }

    void SetRandomIdleTime()
    {
        // Example: idleTime 5 gives an idle phase of 1–5 s.
        timer = Random.Range(1f, idleTime);
    }

    void SetRandomMoveTime()
    {
        timer = Random.Range(1f, moveTime);
    }

    void OnCollisionStay(Collision collision)
    {
        Rigidbody rb = collision.rigidbody;
        if (rb != null)
        {
            // Moved by the platform's own step on every contact frame, so a rider keeps its place.
            rb.transform.position += platformVelocity * Time.deltaTime;
        }
    }
}
