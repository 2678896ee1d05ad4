/*
 * Every spawnInterval seconds, places a random prefab five units above a randomly chosen free
 * spawn point, marks that point occupied and tells the Item on the new object its index. Item
 * calls OnItemCollected to free the point again; while every point is occupied, nothing spawns.
 */
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{
    public GameObject[] itemPrefabs;
    public Transform[] spawnPoints; // เปลี่ยนมาใช้หลาย Spawn Points
    public float spawnInterval = 5f;
    /// <summary>
    /// Parallel to spawnPoints; true from spawn until OnItemCollected clears it.
    /// </summary>
    private bool[] isSpawnPointOccupied; // ใช้สำหรับการเช็คว่าลูกไหนโดน pick
    private float spawnTimer;

    void Start()
    {
        // The first spawn waits a full interval.
        spawnTimer = spawnInterval;
        isSpawnPointOccupied = new bool[spawnPoints.Length];
    }

    void Update()
    {
        spawnTimer -= Time.deltaTime;

        if (spawnTimer <= 0)
        {
            SpawnItem();
            // Reset rather than carried over, so any overshoot past zero is dropped.
            spawnTimer = spawnInterval;  // รีเซ็ตตัวจับเวลา
        }
    }

    void SpawnItem()
    {
        if (spawnPoints.Length == 0 || itemPrefabs.Length == 0)
            return;

        // ลองหาจุด spawn ที่ยังไม่มี Prefab ใหม่จะสปอนซํ้าในที่เดิม
        for (int attempts = 10; attempts > 0; attempts--)
        {
            // Up to ten random draws that may repeat; with four points and three occupied, all ten
            // miss about 6% of the time (0.75^10), and that tick spawns nothing.
            int randomIndex = Random.Range(0, spawnPoints.Length);

            if (!isSpawnPointOccupied[randomIndex])
            {
                Transform randomSpawnPoint = spawnPoints[randomIndex];
                GameObject randomItem = itemPrefabs[Random.Range(0, itemPrefabs.Length)];

                // กำหนดให้ spawn High 5 meter เพื่อให้มันปรากฏเหนือพื้น
                Vector3 spawnPosition = randomSpawnPoint.position + new Vector3(0, 5, 0);

                GameObject spawnedItem = Instantiate(randomItem, spawnPosition, Quaternion.identity);

                // ถ้าของที่ spawn จะเป็น Item
                isSpawnPointOccupied[randomIndex] = true;

                // Only an Item component can later free the slot, so a prefab without one keeps
                // its point occupied.
                Item itemScript = spawnedItem.GetComponent<Item>();
                if (itemScript != null)
                {
                    itemScript.spawnerIndex = randomIndex;
                }

                Debug.Log("Item Spawned at " + randomSpawnPoint.name);
                break;
            }
        }
    }

    // คืนค่าสถานะช่อง spawn เมื่อไอเทมถูก
    public void OnItemCollected(int spawnerIndex)
    {
        // Indices outside the array are ignored.
        if (spawnerIndex >= 0 && spawnerIndex < isSpawnPointOccupied.Length)
        {
            isSpawnPointOccupied[spawnerIndex] = false;
        }
    }
}
