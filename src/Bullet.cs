/*
 * Destroys this bullet when its trigger touches a collider tagged Player, after logging the hit.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public int damage = 1;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log(other.tag + " ถูกยิง!");

            Destroy(gameObject);
        }
    }
}
