/*
 * On physical contact with an object tagged Player1 or Player2, plays the alien clip once and
 * deals damage through that object's PlayerHealth.
 */
using UnityEngine;

public class UFOAttack : MonoBehaviour
{
    public int damage = 1;
    
    public AudioClip alienSound;
    private AudioSource audioSource;

    void Start()
    {
        if (alienSound == null)
        {
            Debug.LogError("Particle System ยังไม่ได้ถูกตั้งค่า!");
        }

        audioSource = gameObject.AddComponent<AudioSource>();
        if (alienSound != null)
        {
            audioSource.clip = alienSound;
            audioSource.loop = false;

        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("Player1") || collision.collider.CompareTag("Player2"))
        {
            Debug.Log(collision.collider.name + " ถูกโจมตีโดย UFO!");

            PlayerHealth playerHealth = collision.collider.GetComponent<PlayerHealth>();
            // PlayOneShot takes the clip directly, so a new hit's sound can overlap an earlier
            // one.
            audioSource.PlayOneShot(alienSound);

            playerHealth.TakeDamage(damage);
        }
    }
}
