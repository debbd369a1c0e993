/*
 * Drives the main menu. On every enable it hides the game page, shows the user's total score,
 * swaps the scene object back to the chosen default scene and refreshes two promotion buttons from
 * the lygame SDK. Start runs once: it wires the level, settings, rank and skin buttons to their
 * panels' open methods and closes all four panels. Each promotion button holds an IPromoteAppData
 * fetched by CheckSDKButtonStatus. A button is shown only when its data exists; a coroutine
 * downloads its icon, and a click reports success or failure to analytics and fetches fresh data.
 */
using System.Collections;
using System.Collections.Generic;
using lygame;
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : MonoBehaviour {
    public GameObject setPanel;
    public GameObject rankPanel;
    public GameObject skinPanel;
    public GameObject levelPanel;
    public GameObject GamePage;


    public Button levelBtn;
    public Button setBtn;
    public Button rankBtn;
    public Button skinBtn;

    public Text txtScore;

    public Button promoButton_1;
    public Button promoButton_2;

    private IPromoteAppData iPromoteAppData_1;
    private IPromoteAppData iPromoteAppData_2;

    private void OnEnable()
    {
        GamePage.SetActive(false);
        print(" 服务器总星数:" + DataManager.GetInstance().UserInfo.score);
        txtScore.text = "总星数:" + DataManager.GetInstance().UserInfo.score;
        GameCol.Instance.PaoTuiHou();
        ActNewScence();
        CheckSDKButtonStatus();
        // Listeners are removed first because OnEnable runs on every activation; without this,
        // each visit would add another handler and one click would fire several times.
        promoButton_1.onClick.RemoveAllListeners();
        promoButton_1.onClick.AddListener(() =>
        {
            Dictionary<string, string> map = new Dictionary<string, string> (); //参数事件
            // open() reports whether the promotion opened, and the result goes to the "count_cpht"
            // event as "1" or "0". The button is only visible when iPromoteAppData_1 was fetched
            // as non-null.
            if (iPromoteAppData_1.open())
            {
                map.Add("success", "1");
            }
            else
            {
                map.Add("success", "0");
            }
            LyAnalytics.eventNum("count_cpht", map);
            // Fetching again after a click lets each button show or hide according to what the SDK
            // offers next.
            CheckSDKButtonStatus();
        }
        );

        promoButton_2.onClick.RemoveAllListeners();
        promoButton_2.onClick.AddListener(() =>
        {
            Dictionary<string, string> map = new Dictionary<string, string> (); //参数事件
            if (iPromoteAppData_2.open())
            {
                map.Add("success", "1");
            }
            else
            {
                map.Add("success", "0");
            }
            LyAnalytics.eventNum("count_cpht", map);
            CheckSDKButtonStatus();
        });
    }

    void ActNewScence()
    {
        // Only the first object tagged "scence" is used; if none exists, no scene is created here.
        GameObject oldScence = GameObject.FindGameObjectWithTag("scence");
        if (oldScence != null)
        {
            // Compares the live scene's name with the file name of the selected default scene; a
            // match means it is already showing, so nothing is recycled.
            if (oldScence.name == GameData.scenceFile[DataManager.GetInstance().GameData.defaultScence])
            {
                print("回到主界面 切换失败，正在使用此场景");
                return;
            }
            else
            {
                ObjectPool.GetInstance().RecycleGameBoj(oldScence);
                GameObject newScence = ObjectPool.GetInstance().GetObj(GameData.scenceFile[DataManager.GetInstance().GameData.defaultScence]);
                // The new instance is renamed to the bare file name so the name check above
                // matches it on the next return to the menu.
                newScence.name = GameData.scenceFile[DataManager.GetInstance().GameData.defaultScence];
                print("回到主界面 切换场景");
            }
        }
    }

	void Start () {
        MusicMgr.Instance.PlayBg(MusicType.BgMusic.bgMusic, true);
        // These listeners are added in Start, which runs once, so unlike the promotion buttons
        // they need no removal.
        levelBtn.onClick.AddListener(levelPanel.GetComponent<LevelPanel>().OpenLevelPanel);
        setBtn.onClick.AddListener(setPanel.GetComponent<SetPanel>().OpenSetPanel);
        rankBtn.onClick.AddListener(rankPanel.GetComponent<RankPanel>().OpenRankPanel);
        skinBtn.onClick.AddListener(skinPanel.GetComponent<SkinPanel>().OpenSkinPanel);
        OnlyShowMainPanel();
    }

    // Update is called once per frame
    void Update () {
		
	}



    public void OnlyShowMainPanel()
    {
        // Closes the four sub-panels by deactivating their objects, leaving the main panel itself
        // active.
        levelPanel.GetComponent<LevelPanel>().CloseLevelPanel();
        setPanel.GetComponent<SetPanel>().CloseSetPanel();
        rankPanel.GetComponent<RankPanel>().CloseRankPanel();
        skinPanel.GetComponent<SkinPanel>().CloseSkinPanel();
    }

    void CheckSDKButtonStatus()
    {
        // Slots "1" and "2" are fetched separately, and a null result hides the matching button.
        iPromoteAppData_1 = lygame.LyGames.fetchPromotAppData("1");
        iPromoteAppData_2 = lygame.LyGames.fetchPromotAppData("2");

        Debug.Log("PromoIcon Path: ");

        if (iPromoteAppData_1 != null)
        {
            promoButton_1.gameObject.SetActive(true);
            string iconPathStr = iPromoteAppData_1.getIconPath();
            StartCoroutine(CheckSDKButtonCoroutine(promoButton_1, iconPathStr));
        }
        else
        {
            Debug.Log("Can't get PromoIconPath. Won't enable corresponding button.");
            promoButton_1.gameObject.SetActive(false);
        }

        if (iPromoteAppData_2 != null)
        {
            promoButton_2.gameObject.SetActive(true);
            string iconPathStr = iPromoteAppData_2.getIconPath();
            StartCoroutine(CheckSDKButtonCoroutine(promoButton_2, iconPathStr));
        }
        else
        {
            Debug.Log("Can't get PromoIconPath. Won't enable corresponding button.");
            promoButton_2.gameObject.SetActive(false);
        }
    }

    IEnumerator CheckSDKButtonCoroutine(Button button, string url)
    {
        WWW targetFile = new WWW(url);
        // Waits across frames until the download reports done before reading the texture.
        yield return new WaitUntil(() => targetFile.isDone);
        Texture2D iconTexture = targetFile.texture;
        targetFile.Dispose();
        // The sprite spans the whole texture with a centred pivot, and SetNativeSize then resizes
        // the button image to the icon's pixel size.
        Sprite iconSprite = Sprite.Create(iconTexture, new Rect(0, 0, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
        Image iconImage = button.GetComponent<Image>();
        iconImage.sprite = iconSprite;
        iconImage.SetNativeSize();

        // activeInHierarchy is also false when a parent is inactive; in that case SetActive(true)
        // on the button alone does not make it visible.
        if (!button.gameObject.activeInHierarchy)
        {
            button.gameObject.SetActive(true);
            Debug.Log(button.name + " enabled.");
        }
    }
}
