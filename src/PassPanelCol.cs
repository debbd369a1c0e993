/*
 * Runs the level-won panel. On enable it plays the win sound, hides every star and shows the won
 * level and score. Then it opens the comment panel for a new player when commenting is available,
 * or requests the win ad otherwise. ActiveStar then runs on a timer. Each call stores a better
 * star count for the won level and submits the star total of all levels to the rank board. While
 * stars remain it lights one more and schedules itself again.
 */
using lygame;
using UnityEngine;
using UnityEngine.UI;

public class PassPanelCol : MonoBehaviour
{

    public GameObject[] Stars;
    public Text txtLv;
    public Text txtScore;
    public Text txtScore2;
    int index = 0;
    public Button backBtn;
    public Button nextBtn;
    public GameObject MainPage;
    public GameObject pingLunPanel;
    /// <summary>
    /// Set to 3 and never changed or read by any script.
    /// </summary>
    public static  int starNum = 3; //用于记录星星数量

    void Start()
    {
        backBtn.onClick.AddListener(BackBtnClick);
        nextBtn.onClick.AddListener(NextBtnClick);
    }

    void BackBtnClick()
    {
        GameCol.Instance.DestroyObj();
        MainPage.SetActive(true);
        MainPage.transform.GetChild(0).GetComponent<MainPanel>().OnlyShowMainPanel();
        gameObject.SetActive(false);
    }

    void NextBtnClick()
    {
        // Loads whatever currentBigLv and currentLittleLv now hold. According to WonLv, these
        // already point past the level just won.
        GameCol.Instance.LoadLV(GameData.currentBigLv, GameData.currentLittleLv);
        gameObject.SetActive(false);
    }


    void OnEnable()
    {
        MusicMgr.Instance.PlayEffect(MusicType.UI.win, true, DataManager.GetInstance().GameData.sfxVolume);
        index = 0;
        foreach (var item in Stars)
        {
            item.SetActive(false);
        }
        txtLv.text = "第" + WonLv() + "关";
        txtScore.text = GameData.currentLvScore + "";
        txtScore2.text = GameData.currentLvScore + "";


        if (DataManager.GetInstance().GameData.isNewPlayer&& LyGames.isComment())
        {
            pingLunPanel.SetActive(true);
        }
        else
        {
		    LyAds.openAd ("level_win", (bool isSuccess) => {
				if(isSuccess) {
					LyAnalytics.eventNum ("ad_level_win");
				}

		    });
        }
        // The first call comes after 0.3s and each later one 0.2s after the last. With 3 stars,
        // stars light at 0.3, 0.5 and 0.7s. A fourth call at 0.9s finds index 3 and stops the
        // chain.
        Invoke("ActiveStar", 0.3f);
    }

    void ActiveStar()
    {
        print(GameData.currentLvStar + "   个星星");
        print(GameData.currentBigLv);
        // Only a higher count is stored and saved, so replaying a level for fewer stars keeps its
        // best result. This check, the total and the submission run on every call in the chain.
        if(GameData.currentLvStar > DataManager.GetInstance().GameData.starArray[WonLv()])
        {
            DataManager.GetInstance().GameData.starArray[WonLv()]= GameData.currentLvStar;
            DataManager.GetInstance().SaveByJson();
        }
        int num = 0;
        // The rank board gets the sum of the best stars of every level, not this level's stars.
        foreach (var item in DataManager.GetInstance().GameData.starArray)
        {
            num += item;
        }
        SubmitUserScore(num.ToString());


        if (index < GameData.currentLvStar)
        {
            Stars[index].SetActive(true);
            index++;

            Invoke("ActiveStar", 0.2f);
        }
    }

    /// <summary>
    /// The level just won: currentBigLv has already moved on when this panel opens, and after
    /// MaxLv it has wrapped to 1.
    /// </summary>
    int WonLv()
    {
        return GameData.currentBigLv == 1 ? DataManager.GetInstance().GameData.MaxLv : GameData.currentBigLv - 1;
    }

    void SubmitUserScore(string score)
    {
        print("提交分数" + score);
        // Return codes 0, -1 and 1 are only logged; any other code is ignored.
        LyGameRank.submitRankScore(DataManager.GetInstance().mode_id, score, retCode => 
        {
            if (retCode == 0)
            {
                Debug.Log ("StackingUp: Submit score SUCCESS!");
            }
            else if (retCode == -1)
            {
                Debug.Log ("StackingUp: Submit score NETWORK ERROR!");
            }
            else if (retCode == 1)
            {
                Debug.Log ("StackingUp: Submit score SUBMIT RANK SCORE ERROR!");
            }
        });
    }

    void Update()
    {

    }
}
