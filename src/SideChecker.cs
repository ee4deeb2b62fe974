/*
 * Reports whether a car sits beside the vehicle by casting a ray along each side from the first
 * two child markers.
 */
using UnityEngine;

public class SideChecker : MonoBehaviour {

    public LayerMask car_mask = 11;
    
    Transform[] positions;
    RaycastHit car_hit;

    void Awake()
    {
        // Child 0 is the left marker and child 1 the right.
        positions = new Transform[transform.childCount];
        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = transform.GetChild(i);
        }
    }

    public bool AnyCarOnLeft()
    {
        return CheckCarHit(positions[0].position);
    }

    public bool AnyCarOnRight()
    {
        return CheckCarHit(positions[1].position);
    }

    bool CheckCarHit(Vector3 myStartPos)
    {
        Vector3 target = myStartPos;
        // The ray runs from 6 behind to 16 ahead of the marker, 22 units long.
        myStartPos.z -= 6;
        target.z += 16f;
        Vector3 rayDirection = target - myStartPos;

        return Physics.Raycast(myStartPos, rayDirection, out car_hit, rayDirection.magnitude, car_mask);
    }
}
