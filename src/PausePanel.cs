/*
 * Runs the pause panel, which is opened with Time.timeScale at 0. Every button restores time to 1
 * before acting. Resume only hides the panel. Main menu also destroys the game objects and shows
 * the main panel. Replay restarts the current big level at little level 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour {

	public Button backGameBtn;
	public Button backMainBtn;
	public Button repalyBtn;
	public GameObject MainPage;
	void Start () {
		backGameBtn.onClick.AddListener (BackGameBtnClick);
		backMainBtn.onClick.AddListener (BackMainBtnClick);
		repalyBtn.onClick.AddListener (RepalyBtnClick);
	}
	void BackGameBtnClick() {
		Time.timeScale = 1;
		gameObject.SetActive (false);
    }
    void BackMainBtnClick()
    {
        Time.timeScale = 1;
        GameCol.Instance.DestroyObj();
        MainPage.SetActive(true);
        MainPage.transform.GetChild(0).GetComponent<MainPanel>().OnlyShowMainPanel();

        gameObject.SetActive (false);
	}

	void RepalyBtnClick() {
        //再来一局
        Time.timeScale = 1;
        GameData.currentLittleLv = 1;
        GameCol.Instance.LoadLV(GameData.currentBigLv, GameData.currentLittleLv);
        gameObject.SetActive (false);
    }

	void Update () {
		
	}
}
