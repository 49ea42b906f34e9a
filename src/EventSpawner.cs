/*
 * After each random interval between minSpawnTime and maxSpawnTime, activates one randomly chosen
 * inactive EventInteraction.
 */
using System.Linq;
using UnityEngine;

public class EventSpawner : MonoBehaviour
{

    private float timer;
    private float nextSpawn;

    [SerializeField] private float minSpawnTime;
    [SerializeField] private float maxSpawnTime;

    private void Awake()
    {
        timer = 0f;
        nextSpawn = Random.Range(minSpawnTime, maxSpawnTime);
    }

    private void Update()
    {
        timer += Time.deltaTime;

        if (timer >= nextSpawn)
        {
            // Resets the timer and rolls the next delay before choosing. When every event is
            // already active, the early return still waits a full new interval.
            Awake();

            var inactiveEvents = EventInteraction.Instances.Where(x => !x.IsActive).ToList();
            if (inactiveEvents.Count == 0) return;

            var toActivate = inactiveEvents[Random.Range(0, inactiveEvents.Count)];
            toActivate.Activate();
        }
    }
}
