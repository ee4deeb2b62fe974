/*
 * Exposes a settable menu name, initialized in Awake to this GameObject's name.
 */
using UnityEngine;

public class TopMenu : MonoBehaviour {

    private string menuName;

    private void Awake()
    {
        menuName = this.name;
    }

    public string MenuName { get { return menuName; } set { menuName = value; } }
}
