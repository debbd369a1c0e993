/*
 * Drives the in-game HUD. Pause shows an ad, stops time and opens the pause panel. Update rewrites
 * the bullet counts every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using lygame;

public class GamePanel : MonoBehaviour {

	public Button pauseBtn;
	public Button desBtn;
	public GameObject pausePanel;
	public Text txtLv;

	public Text txtBullet;
	public Text txtDoubleBullet;

	void Start () {
		pauseBtn.onClick.AddListener (PauseBtnClick);
		desBtn.onClick.AddListener (DesBtn);
	}
	void DesBtn()
    {
        // Hides the first active object tagged "scence"; once it is hidden there is none to hide.
        GameObject obj = GameObject.FindGameObjectWithTag("scence");
        if (obj != null)
        {
            obj.SetActive(false);
        }
    }
	public void SetPanel()
	{
	}
	void PauseBtnClick()
	{
		LyAds.openAd ("pause", (bool isSuccess) => {
			if(isSuccess) {
				LyAnalytics.eventNum ("ad_pause");
			}		
		});
		Time.timeScale = 0;
		pausePanel.SetActive (true);
	}


    /// <summary>
    /// Other code sets this flag when a level loads. Update rewrites the level label once and then
    /// clears the flag, so the label changes only on the next load.
    /// </summary>
    public static bool isNewLv = false;
	void Update () {

        if (isNewLv) {
            txtLv.text = "关卡" + GameData.currentBigLv + "-" + GameData.currentLittleLv ;
            isNewLv = false;
        }
        
        txtBullet.text ="+" + GameData.bulletNum;
        txtDoubleBullet.text ="+" + GameData.DoubleBulletNum;
	}
}
