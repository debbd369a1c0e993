/*
 * Tip for a locked skin. Each time it is enabled it shows the skin icon, the unlock requirement
 * and the player's progress toward it, chosen by tipSkinType and index. Both fields are read in
 * OnEnable, so they must be set before the object is activated.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinTipPanel : MonoBehaviour {
    public Image skinImg;
    public Text txtInfo;
    public Text txtTiaoJian;
    public Button closeBtn;
    public SkinType tipSkinType;
    public int index;

    private void OnEnable()
    {
        if (tipSkinType == SkinType.GunSkin)
        {
            skinImg.GetComponent<Image>().sprite = GetGunSkinImg(GameData.gunFile[index]);
            txtInfo.text = "获得星星数达到" + GameData.GunJieSuoArray[index];
            // Progress reads as current/required, for example "12/30" for 12 stars against a
            // 30-star requirement.
            txtTiaoJian.text = DataManager.GetInstance().GameData.GetMaxStar() + "/" + GameData.GunJieSuoArray[index];
        }
        else if (tipSkinType == SkinType.scenceSkin)
        {
            skinImg.GetComponent<Image>().sprite = GetScenceSkinImg(GameData.scenceFile[index]);
            txtInfo.text = "达到" + GameData.ScenceJieSuoArray[index] + "关";
            // Scene skins measure progress in passed levels against ScenceJieSuoArray instead of
            // stars.
            txtTiaoJian.text = DataManager.GetInstance().GameData.maxPassLv + "/" + GameData.ScenceJieSuoArray[index];
        }
    }

    void Start () {
        closeBtn.onClick.AddListener(CloseBtnClick);
	}

    Sprite GetGunSkinImg(string name)
    {
        return Resources.Load("Prefabs/UI/UIIcon/GunSkin/" + name, typeof(Sprite)) as Sprite;
    }

    Sprite GetScenceSkinImg(string name)
    {
        return Resources.Load("Prefabs/UI/UIIcon/ScenceSkin/" + name, typeof(Sprite)) as Sprite;
    }

    void CloseBtnClick()
    {
        this.gameObject.SetActive(false);
    }
	

	void Update () {
		
	}
}
