/*
 * Moves the object with gravity integrated by hand each frame, until its trigger meets a
 * Ground-tagged collider, which stops it for good.
 */
using UnityEngine;

public class WeaponGravity : MonoBehaviour
{
    public float gravity = -9.8f; 
    private Vector3 velocity; 
    private bool isGrounded = false;

    void Update()
    {
        if (!isGrounded)
        {
            // Velocity starts at zero, so the object falls straight down.
            velocity.y += gravity * Time.deltaTime; 
            transform.position += velocity * Time.deltaTime; 
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ground"))
        {
            isGrounded = true;
            velocity = Vector3.zero; 
        }
    }
}
