/*
 * Trigger volume that reports a collider tagged Player1 or Player2 entering it to
 * GameManager.KillPlayer, which scores and removes that player.
 */
using UnityEngine;

public class KillZone : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player1"))
        {
            Debug.Log("Player 1 ตายใน Kill Zone!");
            GameManager.Instance.KillPlayer("Player1");
        }
        else if (other.CompareTag("Player2"))
        {
            Debug.Log("Player 2 ตายใน Kill Zone!");
            GameManager.Instance.KillPlayer("Player2");
        }
    }
}
