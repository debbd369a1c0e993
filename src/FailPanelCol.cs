/*
 * Runs the level-failed panel. When enabled, it requests the "level_fail" ad and sets
 * Time.timeScale to 0. It also plays the fail sound and fills the level and score texts from
 * GameData. Both buttons set time back to 1 before acting. Back destroys the game objects and
 * shows the main panel. Next reloads the current big level.
 */
using DG.Tweening;
using lygame;
using UnityEngine;
using UnityEngine.UI;

public class FailPanelCol : MonoBehaviour {

	public Text txtLv;
	public Text txtScore;
	public Text txtScore2;
	public Button backBtn;
	public Button nextBtn;
	public GameObject MainPage;
	public GameObject[] Stars;

	int index = 0;

	void Start () {
		backBtn.onClick.AddListener (BackBtnClick);
		nextBtn.onClick.AddListener (NextBtnClick);
	}

	void BackBtnClick()
	{
		Time.timeScale = 1;
		GameCol.Instance.DestroyObj ();
		MainPage.SetActive (true);
		MainPage.transform.GetChild (0).GetComponent<MainPanel> ().OnlyShowMainPanel ();
		gameObject.SetActive (false);
	}
	void NextBtnClick()
	{
        Time.timeScale = 1;
        // Retrying always restarts the same big level from little level 1.
        GameData.currentLittleLv = 1;
        GameCol.Instance.LoadLV (GameData.currentBigLv, GameData.currentLittleLv);
        gameObject.SetActive (false);
	}

    void OnEnable()
    {
		LyAds.openAd ("level_fail", (bool isSuccess) => {
			if(isSuccess) {
				LyAnalytics.eventNum ("ad_level_fail");
			}
		});
        // The game stays frozen until one of the buttons restores the time scale.
        Time.timeScale = 0;
		MusicMgr.Instance.PlayEffect (MusicType.UI.fail, true, DataManager.GetInstance ().GameData.sfxVolume);
        index = 0;
        txtLv.text = "第" + GameData.currentBigLv + "关";
        txtScore.text = GameData.currentLvScore + "" ;
        txtScore2.text = GameData.currentLvScore + "" ;
    }

	void Update () {
		
	}
}
