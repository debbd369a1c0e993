/*
 * Asks the player to leave a comment. The first time the panel starts, it clears isNewPlayer and
 * saves, so PassPanelCol stops opening it. If the comment flow completes, gunSkin5 is unlocked and
 * saved, and the panel closes.
 */
using lygame;
using UnityEngine;
using UnityEngine.UI;

public class PingLunPanelCol : MonoBehaviour {

    public Button closeBtn;
    public Button qianWangBtn;

	void Start () {
        closeBtn.onClick.AddListener(() => { gameObject.SetActive(false); });
        qianWangBtn.onClick.AddListener(QianWangBtnClick);
        DataManager.GetInstance().GameData.isNewPlayer = false;
        DataManager.GetInstance().SaveByJson();
    }
    private void QianWangBtnClick()
    {
        LyGames.openComment(() => {
            Debug.Log("评论完成.");
            DataManager.GetInstance().GameData.GunSkinDic["gunSkin5"] = true;
            DataManager.GetInstance().SaveByJson();
            gameObject.SetActive(false);
        });
    }

    void Update () {
		
	}
}
