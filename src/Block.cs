/*
 * Sets up powerup spawning with a 0.25 frequency and the lane-changer prefab as its only choice.
 */
using UnityEngine;

public class Block : PowerupSpawner
{
    // Use this for initialization
    void Awake()
    {
        powerupFrequency = 0.25f;
        powerupPrefabs = new GameObject[] { GameManager.LevelManager.LineChangerPrefab };
    }
}
