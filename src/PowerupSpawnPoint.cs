using UnityEngine;

public class PowerupSpawnPoint : MonoBehaviour
{
    void OnDrawGizmos()
    {
        // draw a placeholder in the editor so we can position these correctly
        Gizmos.color = Color.red;
        // The 0.5 radius is only the gizmo size, not a spawn area.
        Gizmos.DrawSphere( transform.position, 0.5f );
    }
}
