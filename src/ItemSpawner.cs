/*
 * Spawns item prefabs inside a box area. After each random delay it spawns one randomly chosen
 * prefab. On request it spawns a given number of raw food, processed food or fuel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{

    [SerializeField] private BoxCollider2D spawnArea;
    [SerializeField] private List<GameObject> items;

    [SerializeField] private GameObject rawFood;
    [SerializeField] private GameObject processedFood;
    [SerializeField] private GameObject fuel;

    [SerializeField] private float minTime;
    [SerializeField] private float maxTime;

    private float time;

    private void Awake()
    {
        time = Random.Range(minTime, maxTime);
    }

    private void Update()
    {
        // Counts down the delay rolled in Awake.
        time -= Time.deltaTime;

        if (time <= 0)
        {
            // Reuses Awake to roll the next delay, as EventSpawner does.
            Awake();
            Spawn();
        }
    }

    private void Spawn()
    {
        // The int overload excludes the upper bound, so every prefab in items is equally likely.
        // The list must not be empty.
        var index = Random.Range(0, items.Count);
        Spawn(items[index], 1);
    }

    public void SpawnRawFood(int amount) {
        Spawn(rawFood, amount);
    }

    public void SpawnProcessedFood(int amount)
    {
        Spawn(processedFood, amount);
    }

    public void SpawnFuel(int amount)
    {
        Spawn(fuel, amount);
    }

    public void Spawn(GameObject obj, int amount)
    {
        // Only one point is drawn per call, so all copies in a multi-item spawn appear at the same
        // position, at z 1.
        var x = Random.Range(spawnArea.bounds.min.x, spawnArea.bounds.max.x);
        var y = Random.Range(spawnArea.bounds.min.y, spawnArea.bounds.max.y);

        for (int i = 0; i < amount; i++)
        {
            Instantiate(obj, new Vector3(x, y,1), Quaternion.identity);
        }
    }
}
