/*
 * Trigger that ignores rabbit cars, recycles a traffic car through its parent, and recycles
 * anything else directly.
 */
using UnityEngine;

public class MapGarbage : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Contains("RabbitCar"))
        {
        }
        else if (collider.tag.Contains("TrafficCar"))
        {
            collider.transform.parent.Recycle();
        }
        else
        {
            collider.transform.Recycle();
        }

    }
}
