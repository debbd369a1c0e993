/*
 * Counts down from 4 when enabled. It uses real-time seconds, so it keeps running while
 * Time.timeScale is 0. At zero it reports the level failure, opens the revive or fail panel and
 * disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lygame;
public class JiShi : MonoBehaviour {

    public Text txtJiShi;

    int time;

    public GameObject revivePanel;

    public GameObject failPanel;

    void Start () {
    }

    private void OnEnable()
    {
        StartCoroutine(JiShiQi());
    }

    public IEnumerator JiShiQi()
    {
        time = 4;
        txtJiShi.text =time + "";
        while (time >=0)
        {
            yield return new WaitForSecondsRealtime(1);
            time--;
            txtJiShi.text = time + "";
            if (time == 0)
            {
                StopCoroutine("JiShi");
                StopAllCoroutines();
                Debug.Log("  没子弹了    。。。。。。    失败      ");
                LyAnalytics.failLevel("level_" + GameData.currentBigLv, "");
                print("level_" + GameData.currentBigLv);
                // Revive is offered only while receiveNum is 0, and only when the revive ad is
                // loaded. VideoRevive in RevivePanelCol sets receiveNum to 1, so no second revive
                // is offered after that.
                if (GameData.receiveNum == 0 && LyAds.isAdReady("level_fail_fh"))
                {
                    revivePanel.SetActive(true);
                }
                else
                {
                    failPanel.SetActive(true);
                }
                gameObject.SetActive(false);
            }
        }
    }
    void Update () {
		
	}
}
