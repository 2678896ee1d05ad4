using UnityEngine;

/// <summary>
/// Pickup that tells the spawner its spawn point is free again when a "Player"-tagged collider
/// touches it.
/// </summary>
public class Item : MonoBehaviour
{
    public int spawnerIndex; // ตัวแปรนี้จะถูกใช้เพื่อเก็บค่าของ Prefab ของ Spawner

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) // เมื่อผู้เล่นสัมผัส
        {
            Debug.Log("Player collected item from Spawn Point " + spawnerIndex);

            // ค้นหา ItemSpawner แล้วแจ้งว่า Spawner นั้นว่างแล้ว
            ItemSpawner spawner = FindObjectOfType<ItemSpawner>();
            if (spawner != null)
            {
                spawner.OnItemCollected(spawnerIndex); // แจ้งว่า Spawner คืนค่าแล้ว
            }

            Destroy(gameObject); // ทำลายอาวุธ
        }
    }
}
