/*
 * Holds one inspector-set integer index on a GameObject.
 */
using UnityEngine;

public class CustomizationIndex : MonoBehaviour {
	public int index;
}
