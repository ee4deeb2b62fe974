/*
 * When the object is enabled, picks a random VehicleColor from its own ColorList and paints every
 * material whose name contains car_body in that colour.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeColor : MonoBehaviour
{

    void OnEnable()
    {
        List<VehicleColor> colors = transform.GetComponent<ColorList>().colorList;
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to Count
        // - 1 can be chosen.
        VehicleColor color = colors[Random.Range(0, colors.Count)];
        foreach (Material mat in GetComponent<Renderer>().materials)
        {
            if (mat.name.Contains("car_body")) // Assign this material name in the prefab editor
            {
                mat.color = color.color;
            }
        }
    }

}
