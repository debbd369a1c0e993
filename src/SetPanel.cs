/*
 * Settings panel for nickname, sex and two volume sliders. OnEnable loads the stored values.
 * Update pushes the slider values to MusicMgr every frame so changes are heard at once, and
 * closing validates the name before saving. The chosen sex is kept only as the position of the
 * sexImg marker: the man and woman handlers move it onto their button, and SaveToSdk reads it back
 * by comparing positions.
 */
using UnityEngine;
using UnityEngine.UI;
using lygame;

public class SetPanel : MonoBehaviour {
    public Button CloseBtn;
    public Image headImg;
    public Button manBtn;
    public Button womanBtn;
    public Transform sexImg;
    public InputField nameField;
    public Slider yinYueSld;
    public Slider yinXiaoSld;
    public Text txtMan;
    public Text txtWoman;
    private static LyGameRank.SubmitUserInfoCallback gq;
    private void OnEnable()
    {
        SetPanelInfo();
    }

    void Start () {
        CloseBtn.onClick.AddListener(CloseBtnEvent);
        manBtn.onClick.AddListener(ManBtnClick);
        womanBtn.onClick.AddListener(WomanBtnClick);
	}

    // Update is called once per frame
    void Update()
    {
        // Volumes apply live but are written to GameData only in CloseBtnEvent; closing through
        // CloseSetPanel directly, as MainPanel.OnlyShowMainPanel does, leaves the stored values
        // unchanged.
        MusicMgr.Instance.BgVolume = yinYueSld.value;
        MusicMgr.Instance.EffectVolmue = yinXiaoSld.value;
    }

    private void SetPanelInfo()
    {
        nameField.text = DataManager.GetInstance().UserInfo.user_name;
        yinYueSld.value = (float)DataManager.GetInstance().GameData.musicVolume;
        yinXiaoSld.value = (float)DataManager.GetInstance().GameData.sfxVolume;
        // Sex 0 selects man; any other value selects woman.
        if (DataManager.GetInstance().UserInfo.sex == 0)
        {
            ManBtnClick();
        }
        else
        {
            WomanBtnClick();
        }
    }

    void ManBtnClick()
    {
        headImg.overrideSprite = GetHeadIcon("man");
        // Rich-text colour tags highlight the selected option, and the other label gets the grey
        // tag.
        txtMan.text = "<color=#8a5695>男</color>";
        txtWoman.text = "<color=#323232FF>女</color>";
        sexImg.position = manBtn.transform.position;
    }
    void WomanBtnClick()
    {
        headImg.overrideSprite = GetHeadIcon("woman");
        txtMan.text = "<color=#323232FF>男</color>";
        txtWoman.text = "<color=#8a5695>女</color>";
        sexImg.position = womanBtn.transform.position;
    }

    void CloseBtnEvent()
    {
        // The bad-word check runs before the empty check, and either failure keeps the panel open
        // with a toast.
        bool isBad= LyGames.isBadWord(nameField.text);
        if (isBad)
        {
            LyGames.showToast("昵称包含非法字符");
        }
        else if(string.IsNullOrEmpty(nameField.text))
        {
            LyGames.showToast("昵称不能为空");
        }
        else
        {
            SaveToSdk();
            DataManager.GetInstance().GameData.musicVolume = yinYueSld.value;
            DataManager.GetInstance().GameData.sfxVolume = yinXiaoSld.value;
            // Volumes are stored after the SDK submit has started, then SaveByJson persists the
            // game data.
            DataManager.GetInstance().SaveByJson();
            CloseSetPanel();
        }
        
    }

    void SaveToSdk()
    {
        GameUserInfo newUser = DataManager.GetInstance().UserInfo;
        newUser.user_name = nameField.text;
        // Only exact equality with the man button's position means man; any other marker position
        // is saved as woman with head id "1".
        if (sexImg.position == manBtn.transform.position)
        {
            newUser.sex = 0;
            newUser.head_id = 0+"";

        }
        else
        {
            newUser.sex = 1;
            newUser.head_id = 1 + "";
        }
        LyGameRank.submitUserInfo(DataManager.GetInstance().mode_id, newUser, delegate (int retcode)
        {
            // Only return code 0 shows a toast; other codes produce no message.
            if (retcode == 0)
            {
                Debug.Log("submit USER INFO SUCCESS");
                LyGames.showToast("设置成功");
            }
        });
    }

    Sprite GetHeadIcon(string name)
    {
        return Resources.Load("Prefabs/UI/UIIcon/" + name, typeof(Sprite)) as Sprite;
    }

    public void CloseSetPanel()
    {
        this.gameObject.SetActive(false);
    }
    public void OpenSetPanel()
    {
        this.gameObject.SetActive(true);
    }
}
