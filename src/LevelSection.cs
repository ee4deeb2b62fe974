/*
 * Abstract section driven by LevelManager, which calls StartNewBlockRow, then GenerateBlock,
 * checks IsCompleted to advance, and calls Reset between uses. Start caches the PowerupSpawner on
 * the same object, so the property is null before Start.
 */
using UnityEngine;

public abstract class LevelSection : MonoBehaviour
{
    protected PowerupSpawner powerupSpawner;
    public PowerupSpawner PowerupSpawner
    {
        get { return powerupSpawner; }
    }

    void Start()
    {
        powerupSpawner = GetComponent<PowerupSpawner>();
    }

    public abstract void StartNewBlockRow(float zPos);
    public abstract GameObject GenerateBlock(float xPos, float zPos);
    public abstract bool IsCompleted();
    public abstract void Reset();

}
