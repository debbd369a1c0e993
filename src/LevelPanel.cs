using UnityEngine;

/// <summary>
/// Level select panel, opened from the main menu and closed with the other menu panels.
/// </summary>
public class LevelPanel : MonoBehaviour
{
    public void OpenLevelPanel()
    {
        this.gameObject.SetActive(true);
    }

    public void CloseLevelPanel()
    {
        this.gameObject.SetActive(false);
    }
}
