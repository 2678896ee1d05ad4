/*
 * Drops waves of ice spikes indefinitely: Start reads the world bounds of the spawnArea renderer,
 * then a coroutine spawns maxSpikes spikes at random x and z inside those bounds at height
 * dropHeight, waits spawnInterval seconds, and repeats.
 */
using System.Collections;
using UnityEngine;

public class IceSpikeController : MonoBehaviour
{
    public GameObject iceSpikePrefab;  // Prefab ของแท่งน้ำแข็ง
    public float spawnInterval = 2f;   // ระยะเวลาระหว่างการสร้าง
    public Transform spawnArea;        // พื้นที่ที่แท่งสามารถสร้างได้
    public float dropHeight = 10f;     // ความสูงที่แท่งน้ำแข็งจะตก
    public int maxSpikes = 5;          // จำนวนแท่งน้ำแข็ง

    /// <summary>
    /// Stays the default zero-size box at the origin when spawnArea or its Renderer is missing, so
    /// every spike then spawns at x 0, z 0.
    /// </summary>
    private Bounds spawnBounds;

    void Start()
    {
        // ตรวจสอบว่าเรากำหนด spawnArea
        if (spawnArea != null)
        {
            Renderer spawnRenderer = spawnArea.GetComponent<Renderer>();
            if (spawnRenderer != null)
            {
                spawnBounds = spawnRenderer.bounds;
            }
        }

        StartCoroutine(SpawnIceSpikes());
    }

    IEnumerator SpawnIceSpikes()
    {
        // Ends only when the coroutine's object is destroyed or disabled.
        while (true)
        {
            for (int i = 0; i < maxSpikes; i++)
            {
                // สุ่มตำแหน่งเพื่อให้แท่งน้ำแข็งตก
                Vector3 spawnPosition = new Vector3(
                    Random.Range(spawnBounds.min.x, spawnBounds.max.x),
                    dropHeight,
                    Random.Range(spawnBounds.min.z, spawnBounds.max.z)
                );

                // Every spike gets the same rotation, 90 degrees about x.
                Instantiate(iceSpikePrefab, spawnPosition, Quaternion.Euler(90, 0, 0));
            }

            // Scaled time, so slow motion stretches the gap between waves.
            yield return new WaitForSeconds(spawnInterval);  // รอก่อนสร้างอีก
        }
    }
}
