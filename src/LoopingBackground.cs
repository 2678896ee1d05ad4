using UnityEngine;

/// <summary>
/// Keeps five buildings scrolling left from spawnPositionX. A building past resetPositionX goes back
/// to the pool and is replaced behind the last one.
/// </summary>
public class LoopingBackground : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float resetPositionX = -20f;
    public float spawnPositionX = 20f;
    public ObjectPool objectPool;
    private Transform[] activeBuildings;

    void Start()
    {
        activeBuildings = new Transform[5];
        for (int i = 0; i < activeBuildings.Length; i++)
        {
            GameObject building = objectPool.Get();
            // Spaced 10 apart. With the defaults x is 20, 30, 40, 50, 60.
            building.transform.position = new Vector3(spawnPositionX + (i * 10), 0, 20);
            activeBuildings[i] = building.transform;
        }
    }

    void Update()
    {
        for (int i = 0; i < activeBuildings.Length; i++)
        {
            activeBuildings[i].Translate(Vector3.left * moveSpeed * Time.deltaTime);

            if (activeBuildings[i].position.x < resetPositionX)
            {
                // Returning before Get lets the pool hand back the same object instead of
                // instantiating a new one.
                objectPool.ReturnToPool(activeBuildings[i].gameObject);

                // Placed one spacing behind the last building, so the five stay 10 apart.
                GameObject newBuilding = objectPool.Get();
                newBuilding.transform.position = new Vector3(activeBuildings[i].position.x + activeBuildings.Length * 10, 0, 20);
                activeBuildings[i] = newBuilding.transform;
            }
        }
    }
}
