/*
 * Adds no members and keeps PowerupSpawner's behaviour under its own type.
 */
using UnityEngine;

public class ChangeLineSpawner : PowerupSpawner
{


}
