/*
 * A trigger zone that kills either player on entry through GameManager, identified by the
 * collider's tag, and stops the wind particles. While a player stays inside, a warning clip plays
 * and restarts whenever it ends. The clip stops when a player leaves.
 */
using UnityEngine;

public class PushZone : MonoBehaviour
{
    public string player1Tag = "Player1"; 
    public string player2Tag = "Player2"; 
    
    public ParticleSystem windParticles;
    public AudioClip warningSound;
    private AudioSource audioSource;

    void Start()
    {
        if (windParticles == null)
        {
            Debug.LogError("Particle System ยังไม่ได้ถูกตั้งค่า!");
        }
        // The AudioSource is created at runtime, so none has to be set up on the object.
        audioSource = gameObject.AddComponent<AudioSource>();
        if (warningSound != null)
        {
            audioSource.clip = warningSound; 
            audioSource.loop = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(player1Tag) || other.CompareTag(player2Tag))
        {
            Debug.Log(other.tag + " ตายในโซนลมพัด!");
            // Passes the tag rather than the object, so GameManager identifies the player by tag
            // alone.
            GameManager.Instance.KillPlayer(other.tag);
            if (windParticles.isPlaying)
            {
                windParticles.Stop();
            }
        }
    }

    private void OnTriggerStay(Collider other) 
    {
        if (other.CompareTag(player1Tag) || other.CompareTag(player2Tag))
        {
            // Checking isPlaying each physics step restarts the non-looping clip as soon as it
            // ends.
            if (!audioSource.isPlaying && warningSound != null)
            {
                audioSource.Play();
            }
        }
    }
    
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(player1Tag) || other.CompareTag(player2Tag))
        {
            Debug.Log(other.tag + " ออกจากโซนลมพัดแล้ว!");
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // Draws the zone using the object's scale as the box size.
        Gizmos.DrawWireCube(transform.position, transform.localScale);
    }
}
