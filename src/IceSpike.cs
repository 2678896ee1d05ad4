/*
 * Falling spike that passes damage to the PlayerHealth of any collider tagged Player1 or Player2
 * it hits, and removes itself only when it hits a collider tagged "Ground".
 */
using UnityEngine;

public class IceSpike : MonoBehaviour
{
    public int damage = 1;  // ความเสียหายจากแท่งน้ำแข็ง

    /// <summary>
    /// The two checks are independent: a spike that hits a player keeps existing and can hit again
    /// until it reaches the ground.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        // ตรวจสอบว่าแท่งน้ำแข็งชนผู้เล่นหรือไม่
        if (collision.collider.CompareTag("Player1") || collision.collider.CompareTag("Player2"))
        {
            Debug.Log(collision.collider.name + " ถูกแท่งน้ำแข็งชน!");

            // หาคอมโพเนนต์ PlayerHealth ในผู้เล่น
            PlayerHealth playerHealth = collision.collider.GetComponent<PlayerHealth>();
            if (playerHealth != null)
            {
                // PlayerHealth must sit on the same object as the hit collider; one on a parent is
                // not found.
                playerHealth.TakeDamage(damage);  // ลดพลัง
            }
            else
            {
                Debug.LogWarning("Player " + collision.collider.name + " ไม่มี PlayerHealth script!");
            }
        }

        // ลบแท่งน้ำแข็งเมื่อชนพื้น
        if (collision.collider.CompareTag("Ground"))
        {
            Debug.Log("แท่งน้ำแข็งชนพื้นและถูกลบ");
            Destroy(gameObject);
        }
    }
}
