using UnityEngine;

public class PowerupSpawner : MonoBehaviour
{
    // Chance (0..1) that a spawn point gets a pickup.
    public float powerupFrequency;
    public GameObject[] powerupPrefabs;

    /// <summary>
    /// Puts a random pickup at each PowerupSpawnPoint of the block with that chance, under MapRoot so it scrolls
    /// with the road until it is collected or a MapGarbage recycles it.
    /// </summary>
    public void SpawnPowerups(GameObject block)
    {
        if (powerupPrefabs == null || powerupPrefabs.Length == 0)
            return;
        foreach (PowerupSpawnPoint point in block.GetComponentsInChildren<PowerupSpawnPoint>())
        {
            if (Random.value >= powerupFrequency)
                continue;
            GameObject pickup = powerupPrefabs[Random.Range(0, powerupPrefabs.Length)].Spawn();
            pickup.transform.position = point.transform.position;
            pickup.transform.parent = GameManager.LevelManager.MapRoot;
        }
    }
}
