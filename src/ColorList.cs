/*
 * Holds the selectable vehicle colours and their prices. When samePriceForAll is set, Awake
 * overwrites every entry's price with priceForAll.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorList : MonoBehaviour
{
    public bool samePriceForAll;
    public int priceForAll;

    public List<VehicleColor> colorList = new List<VehicleColor>();

    void Awake()
    {
        if (samePriceForAll)
        {
            foreach (var color in colorList)
            {
                color.price = priceForAll;
            }
        }
    }
}
