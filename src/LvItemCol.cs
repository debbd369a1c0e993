using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level cell. Clicking an open level (up to maxPassLv) leaves the menu for the game page and
/// loads its first stage; a locked one does nothing.
/// </summary>
public class LvItemCol : MonoBehaviour
{
    public int lvShu;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(LvBtnClick);
    }

    void LvBtnClick()
    {
        if (lvShu > DataManager.GetInstance().GameData.maxPassLv)
        {
            return;
        }
        MainPanel mainPanel = FindObjectOfType<MainPanel>();
        GameData.currentBigLv = lvShu;
        GameData.currentLittleLv = 1;
        mainPanel.GamePage.SetActive(true);
        mainPanel.transform.parent.gameObject.SetActive(false);
        GameCol.Instance.LoadLV(lvShu, 1);
    }
}
