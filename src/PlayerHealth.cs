/*
 * Counts health down as hits arrive and, once it reaches zero or below, plays dieSound, reports
 * the player's tag to GameManager.KillPlayer and destroys the object after the clip's length.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    public int health = 1; // ให้สัตว์ตัวเล็กตาย 1 ทีก็ผ่านไป แต่ตัวใหญ่ต้อง 3 ที
    public AudioClip dieSound; // เสียงตอนเล่นตัวถูกฆ่า
    private AudioSource audioSource;

    void Start()
    {
        // ตรวจสอบว่าเสียงถูกตั้งค่าหรือยัง
        if (dieSound == null)
        {
            Debug.LogError("Particle System ยังไม่ได้ถูกตั้งค่า!");
        }

        // ใช้ AudioSource ปกติ ไม่ต้องใช้ Post Processing
        audioSource = gameObject.AddComponent<AudioSource>();

        // กำหนดเสียงเดี๋ยวเมื่อ Player เริ่มเกม
        if (dieSound != null)
        {
            audioSource.clip = dieSound;
            audioSource.loop = false;  // ไม่ให้วนลูป
        }
    }

    public void TakeDamage(int damage)
    {
        health -= damage;
        // With health 3 and damage 1 the third hit kills; any further hit before the object is
        // gone calls Die again, and GameManager's round flag ignores the repeat.
        if (health <= 0)
        {
            audioSource.Play(); // เล่นเสียงเมื่อตาย
            Die();
        }
    }

    /// <summary>
    /// The destroy delay is the clip's length so the sound can finish, and zero when there is no
    /// clip.
    /// </summary>
    void Die()
    {
        Debug.Log(gameObject.name + " has died!");

        // แจ้ง GameManager ถ้าผู้เล่นถูกฆ่า
        if (GameManager.Instance != null)
        {
            // GameManager looks the victim up by this tag, so the first object carrying it is the
            // one scored and destroyed.
            GameManager.Instance.KillPlayer(gameObject.tag); // ส่ง tag เพื่อบอกว่าใครตาย
        }

        // เล่นเสียงก่อนที่วัตถุจะถูกทำลาย
        if (audioSource != null && dieSound != null)
        {
            audioSource.Play();
        }

        // ลบตัววัตถุ
        Destroy(gameObject, dieSound != null ? dieSound.length : 0);
    }
}
