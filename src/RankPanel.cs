/*
 * Shows the weekly leaderboard and the player's own standing. Awake takes the week rank list from
 * DataManager once, sizes an InfinityGridLayoutGroupRank to its length and registers a callback
 * that fills each visible row by index. OnEnable refreshes the player's name, rank and score from
 * LyGameRank each time the panel opens. The list rows keep the data read in Awake. Opening and
 * closing only toggle this object's active state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lygame;


public class RankPanel : MonoBehaviour {
    public Button CloseBtn;
    public Transform grids;
    public Text txtMyName;
    public Text txtMyRank;
    public Text txtMyScore;
    InfinityGridLayoutGroupRank infinityGridLayoutGroupRank;
    private int amount;

    private List<GameRankUserInfo> weekRankInfos;

    private void Awake()
    {
        weekRankInfos = DataManager.GetInstance().WeekRankInfo;
        print(weekRankInfos);
        // A null list gives the grid zero rows, and the callback's own check skips it as well.
        if (weekRankInfos != null)
        {
            amount = weekRankInfos.Count;
        }
        else
        {
            amount = 0;
        }

        infinityGridLayoutGroupRank = grids.GetComponent<InfinityGridLayoutGroupRank>();
        infinityGridLayoutGroupRank.SetAmount(amount);
        infinityGridLayoutGroupRank.updateChildrenCallback = UpdateChildrenCallback;
    }

    private void OnEnable()
    {
        ActiveMyRankInfo();
    }
    void ActiveRankList()
    {

    }

    private void UpdateChildrenCallback(int index, Transform item)
    {
        // Indices beyond the list leave the row untouched, so it keeps whatever it showed before.
        if (weekRankInfos != null && index < weekRankInfos.Count)
        {
            //设置其他星数据
            item.GetChild(2).GetComponent<Text>().text = weekRankInfos[index].user_name;
            item.GetChild(4).GetComponent<Text>().text = weekRankInfos[index].score;
            // The first three rows put a place sprite on child 0 and hide the number holder on
            // child 1; row index 0 is first place.
            if (index == 0)
            {
                print("第一");
                item.GetChild(0).gameObject.SetActive(true);
                item.GetChild(0).GetComponent<Image>().overrideSprite = GetImage("diyi");
                item.GetChild(1).gameObject.SetActive(false);
            }
            else if (index == 1)
            {
                item.GetChild(0).gameObject.SetActive(true);
                item.GetChild(0).GetComponent<Image>().overrideSprite = GetImage("dier");
                item.GetChild(1).gameObject.SetActive(false);
                print("第er");
            }
            else if (index == 2)
            {
                item.GetChild(0).gameObject.SetActive(true);
                item.GetChild(0).GetComponent<Image>().overrideSprite = GetImage("disan");
                item.GetChild(1).gameObject.SetActive(false);
                print("第3");
            }
            else
            {
                item.GetChild(0).gameObject.SetActive(false);
                item.GetChild(1).gameObject.SetActive(true);
                // Rows from the fourth on show the entry's rank_id rather than index + 1.
                item.GetChild(1).GetChild(0).GetComponent<Text>().text = weekRankInfos[index].rank_id + "";
            }

        }
    }

    private void ActiveMyRankInfo()
    {
        GameUserInfo my = LyGameRank.getSelfInfo(DataManager.GetInstance().mode_id);
        txtMyName.text = my.user_name;
        // Rank ids from 1 to 100 are shown as numbers; 0, negatives and anything above 100, such
        // as 150, show "..." instead.
        if (LyGameRank.getSelfRankId(DataManager.GetInstance().mode_id,"all")<=100 &&
            LyGameRank.getSelfRankId(DataManager.GetInstance().mode_id, "all")>0)
        {
            txtMyRank.text = LyGameRank.getSelfRankId(DataManager.GetInstance().mode_id, "all") + "";
        }
        else
        {
            txtMyRank.text = "...";
        }
		txtMyScore.text = LyGameRank.getSelfRankScore(DataManager.GetInstance().mode_id, "all");
    }

    Sprite GetImage(string path)
    {
        // Resources.Load returns null when no sprite exists at that path, which leaves the
        // override empty.
        return Resources.Load<Sprite>("Prefabs/UI/UIIcon/" + path);
    }

    void Start () {
        CloseBtn.onClick.AddListener(CloseRankPanel);
    }

	void Update () {
		
	}

    public void CloseRankPanel()
    {
        this.gameObject.SetActive(false);
    }

    public void OpenRankPanel()
    {
        this.gameObject.SetActive(true);
    }

}
