// A LevelSection on the level's LevelManager object (LevelManager starts at section 1, so give it two of these):
// blockPrefab is a 100-long road block prefab whose PowerupSpawnPoint children may get pickups, blockCount the blocks
// before the section completes. Pickups come from the block's own PowerupSpawner (Block: its Awake needs
// GameManager.LevelManager, set only after the scene's Awakes) or else from the one on this object.
using UnityEngine;

public class RoadSection : LevelSection
{
    public GameObject blockPrefab;
    public int blockCount = 10;

    int generatedBlocks;

    public override void StartNewBlockRow(float zPos)
    {
    }

    public override GameObject GenerateBlock(float xPos, float zPos)
    {
        GameObject block = blockPrefab.Spawn();
        block.transform.position = new Vector3(xPos, 0, zPos);
        block.transform.rotation = Quaternion.identity;
        PowerupSpawner spawner = block.GetComponent<PowerupSpawner>();
        if (spawner == null)
            spawner = powerupSpawner;
        if (spawner != null)
            spawner.SpawnPowerups(block);
        generatedBlocks++;
        return block;
    }

    public override bool IsCompleted()
    {
        return generatedBlocks >= blockCount;
    }

    public override void Reset()
    {
        generatedBlocks = 0;
    }
}
