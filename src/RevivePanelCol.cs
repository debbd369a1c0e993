/*
 * Offers a revive after a failure. On enable it pauses time and counts two labels down from 10 in
 * real-time seconds, switching to the fail panel at zero. The video button stops the countdown and
 * opens the revive ad. Only a rewarded close calls VideoRevive, which resumes time, sets bullets
 * to 8 and marks the revive as used. Back goes straight to the fail panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using lygame;

public class RevivePanelCol : MonoBehaviour {

    public Button backMainBtn;
    public Button voideReviveBtn;

    public Text txtJiShi;
    public Text txtJiShi2;
    public GameObject failPanel;
    int time;
    private void OnEnable()
    {
        Time.timeScale = 0;
        StartCoroutine(JiShi());
    }
    public IEnumerator JiShi()
    {
        time = 10;
        txtJiShi.text = time + "";
        txtJiShi2.text = time + "";
        while (time >= 0)
        {
            yield return new WaitForSecondsRealtime(1);
            time--;
            txtJiShi.text = time + "";
            txtJiShi2.text = time + "";
            if (time == 0)
            {
                StopCoroutine("JiShi");
                StopAllCoroutines();
                failPanel.SetActive(true);
                gameObject.SetActive(false);
            }
        }
    }

    void Start () {
        backMainBtn.onClick.AddListener(BackBtnClick);
        voideReviveBtn.onClick.AddListener(VideoResButtonClick);
    }

    void VideoResButtonClick()
    {
        // The countdown is stopped before the ad and not restarted. After a failed or unrewarded
        // ad, the panel stays until back is pressed.
        StopAllCoroutines();
        OpenAdResultCallback openAdResultCallback = delegate(bool isSucces) {
            if (isSucces)
            {
                LyAnalytics.eventNum("ad_level_fail_fh");
            }
            else
            {
                LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };

        OnAdCloseCallback adCloseCallback = delegate (bool isReward) {
            if (isReward)
            {
                VideoRevive();
            }
        };
        LyAds.openAd("level_fail_fh", openAdResultCallback, adCloseCallback);
    }

    void VideoRevive()
    {
        Time.timeScale = 1;
        GameData.bulletNum = 8;
        // Setting receiveNum to 1 stops JiShi from offering a second revive.
        GameData.receiveNum = 1;
        gameObject.SetActive(false);

        Debug.Log("video Revive!");
    }

    void BackBtnClick()
    {
        failPanel.SetActive(true);
        gameObject.SetActive(false);
    }
	
	void Update () {
		
	}
}
