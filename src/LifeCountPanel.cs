using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Police chase lives: each escape of the getaway car costs one, and the last one ends the run.
/// </summary>
public class LifeCountPanel : MonoBehaviour
{
    [SerializeField] private int lifeCount = 3;

    private Text lifeCountText;

    void Awake()
    {
        lifeCountText = transform.Find("LifeCountText").GetComponent<Text>();
        lifeCountText.text = lifeCount.ToString();
    }

    void Start()
    {
        GameManager.MenuManager.HUD.LifeCountPanel = this;
    }

    public void OnMiss()
    {
        lifeCount = Mathf.Max(lifeCount - 1, 0);
        lifeCountText.text = lifeCount.ToString();
        if (lifeCount == 0)
            GameManager.instance.GameOver();
    }
}
