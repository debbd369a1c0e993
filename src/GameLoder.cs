/*
 * Startup loader that survives scene changes. It checks the app signature and, if the check
 * passes, sets up the ad and analytics SDK, splash and wake-up ads, frame-rate settings and the
 * rank service. GameScence loads 0.1 s after Start either way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLoder : MonoBehaviour
{
    float delaty = 0.1f;
    void Awake()
    {
        // Keeping this object alive across the scene load also keeps the rank-retry coroutine
        // running after GameScence replaces this scene.
        DontDestroyOnLoad(this);

    }

    // Use this for initialization
    void Start()
    {
        if (lygame.LyGames.checkSignature())
        {
            Debug.Log("Check Signature: Valid");
            //finish initialize
            Init();
            print("SDK 初始化");
        }
        else
        {
            lygame.LyGames.showToast("签名无效");
        }

        Invoke("LoadNextScence", delaty);//激活下一个场景
    }



    private void Init()
    {

        lygame.SdkLoader.init();


        lygame.LyAnalytics.eventNum("game_start");
        //弹出激活广告
        lygame.LyAds.openAd("sysplash", (bool isSuccess) =>
        {
            if (isSuccess)
            {//广告显示成功
                lygame.LyAnalytics.eventNum("count_splash");
            }
        }, null);

        //游戏被唤醒后回调方法
        lygame.LyGames.setOnAwakenListener(() =>
        {
            lygame.OpenAdResultCallback dl = delegate (bool isSuccess)
            {
                if (isSuccess)
                {
                    lygame.LyAnalytics.eventNum("count_awaken");
                }
            };
            lygame.LyAds.openAd("sysawaken", dl);
        });

        //开放设置fps数以及竖屏关闭垂直双缓冲
        QualitySettings.vSyncCount = 0;
        // With vSync off, -1 leaves the frame rate at the platform default.
        Application.targetFrameRate = -1;//fps开放

        InitRank();
    }




    /// <summary>
    /// 初始化排行榜方法
    /// </summary>
    private void InitRank()
    {
        // Registers a guest profile with zero scores and a random number from 1000 to 9998 (int
        // Range excludes 9999), then uploads rank info. A nonzero return code reruns the whole
        // method 60 s later, with a new random name each time.
        lygame.GameUserInfo gameUserInfo = new lygame.GameUserInfo
        {
            user_name = "游客" + UnityEngine.Random.Range(1000, 9999),
            sex = 0,
            head_id = 0 + "",
            score = 0 + "",
            score_week = 0 + ""
        };
        lygame.LyGameRank.setDefaultUserInfo(DataManager.GetInstance().mode_id, gameUserInfo);	//设置默认用户数据。

        //更新上传用户数据
        lygame.LyGameRank.updateRankInfo(DataManager.GetInstance().mode_id, "all", (int retcode) =>
        {
            Debug.Log("UpdateRankInfo retCode: " + retcode);
            if (retcode == 0)
            {
            }
            else
            {
                StartCoroutine(UpdateRankInfoDelay());
            }
        });
    }

    IEnumerator UpdateRankInfoDelay()
    {
        yield return new WaitForSeconds(60);
        InitRank();
    }

    void LoadNextScence()
    {
        SceneManager.LoadScene("GameScence");
    }


    // Update is called once per frame
    void Update()
    {

    }
}
