/*
 * When its trigger touches a collider tagged Player whose tag differs from ownerTag, destroys that
 * object and this weapon. Every contact is logged.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public string ownerTag;

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Weapon collided with: " + other.gameObject.name);

        if (other.CompareTag("Player"))
        {
            Debug.Log("Collided with a Player: " + other.gameObject.name);

            if (!other.CompareTag(ownerTag))
            {
                Debug.Log("Hit player: " + other.gameObject.name + " with a different tag");

                Destroy(other.gameObject);
                Destroy(gameObject);
            }
        }
    }
}
