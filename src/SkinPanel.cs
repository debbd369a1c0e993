/*
 * Skin browser with two tabs, gun skins and scene skins, which share one pool of SkinItem cells
 * under Grids. Awake creates as many cells as the larger of the two skin dictionaries. Each tab
 * handler hides every cell, then walks its dictionary in enumeration order and fills one cell per
 * entry with icon, name, SkinItemCol data, lock progress and an in-use marker. The position in the
 * dictionary indexes the matching name and unlock arrays and is compared with the default skin
 * index, so those arrays must follow the dictionary's order. OnEnable always opens on the gun tab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinPanel : MonoBehaviour {
    public Button CloseBtn;
    public Button paoSkinBtn;
    public Button scenceSkinBtn;
    public GameObject SkinItem;
    public Transform Grids;

    void Awake()
    {
        //炮台数量和场景数量哪个多用哪个数量创建
        if (DataManager.GetInstance().GameData.GunSkinDic.Count >= DataManager.GetInstance().GameData.ScenceSkinDic.Count)
        {
            for (int i = 0; i < DataManager.GetInstance().GameData.GunSkinDic.Count; i++)
            {
                Instantiate(SkinItem, Grids);
            }
        }
        else
        {
            for (int i = 0; i < DataManager.GetInstance().GameData.ScenceSkinDic.Count; i++)
            {
                Instantiate(SkinItem, Grids);
            }
        }
    }

    private void OnEnable()
    {        
        paoSkinBtnClick();
    }

    void Start () {
        CloseBtn.onClick.AddListener(CloseSkinPanel);
        paoSkinBtn.onClick.AddListener(paoSkinBtnClick);
        scenceSkinBtn.onClick.AddListener(scenceSkinBtnClick);

    }

    void Update () {
		
	}

    void paoSkinBtnClick()
    {        
        //关闭所有子物体
        foreach(Transform t in Grids)
        {
            t.gameObject.SetActive(false);
        }
        //给显示出来的子物体赋值
        int GrunIndex = 0;
        foreach (KeyValuePair<string,bool> item in DataManager.GetInstance().GameData.GunSkinDic)
        {
            Grids.GetChild(GrunIndex).gameObject.SetActive(true);
            //给image赋值
            Grids.GetChild(GrunIndex).GetChild(2).GetComponent<Image>().sprite = GetGunSkinImg(item.Key);

            //给名称赋值
            Grids.GetChild(GrunIndex).GetChild(8).GetComponent<Text>().text = GameData.gunName[GrunIndex];
            //赋值枚举
            Grids.GetChild(GrunIndex).GetComponent<SkinItemCol>().skinType = SkinType.GunSkin;
            //赋值索引
            Grids.GetChild(GrunIndex).GetComponent<SkinItemCol>().index = GrunIndex;

            //是否锁住
            if (item.Value)
            {
                Grids.GetChild(GrunIndex).GetChild(3).gameObject.SetActive(false);
                //赋值给条 是否拥有bool
                Grids.GetChild(GrunIndex).GetComponent<SkinItemCol>().isOwen = true;
            }
            else
            {
                // Fill is the share still missing: (required stars - current stars) / required.
                // With 30 required and 12 stars, 18 / 30 = 0.6; once stars reach the requirement,
                // fillAmount clamps the result to 0.
                Grids.GetChild(GrunIndex).GetChild(3).GetComponent<Image>().fillAmount = (GameData.GunJieSuoArray[GrunIndex] - DataManager.GetInstance().GameData.GetMaxStar())/ float.Parse(GameData.GunJieSuoArray[GrunIndex] + "");
                Grids.GetChild(GrunIndex).GetChild(3).gameObject.SetActive(true);
                //赋值给条 是否拥有bool
                Grids.GetChild(GrunIndex).GetComponent<SkinItemCol>().isOwen = false;
            }
            //是否使用
            if (GrunIndex == DataManager.GetInstance().GameData.defaultGunSkin)
            {
                Grids.GetChild(GrunIndex).GetChild(4).gameObject.SetActive(true);
            }
            else
            {
                Grids.GetChild(GrunIndex).GetChild(4).gameObject.SetActive(false);
            }
            GrunIndex++;
        }
    }

    void scenceSkinBtnClick()
    {
        //关闭所有子物体
        foreach (Transform t in Grids)
        {
            t.gameObject.SetActive(false);
        }

        int sceneIndex = 0;
        foreach (KeyValuePair<string, bool> item in DataManager.GetInstance().GameData.ScenceSkinDic)
        {
            Grids.GetChild(sceneIndex).gameObject.SetActive(true);
            Grids.GetChild(sceneIndex).GetChild(2).GetComponent<Image>().sprite = GetScenceSkinImg(item.Key);

            Grids.GetChild(sceneIndex).GetChild(8).GetComponent<Text>().text = GameData.scenceName[sceneIndex];

            Grids.GetChild(sceneIndex).GetComponent<SkinItemCol>().skinType = SkinType.scenceSkin;

            Grids.GetChild(sceneIndex).GetComponent<SkinItemCol>().index = sceneIndex;

            if (item.Value)
            {
                Grids.GetChild(sceneIndex).GetChild(3).gameObject.SetActive(false);
                //赋值给条 是否拥有bool
                Grids.GetChild(sceneIndex).GetComponent<SkinItemCol>().isOwen = true;
            }
            else
            {
                Grids.GetChild(sceneIndex).GetChild(3).gameObject.SetActive(true);

                // Same fraction measured in passed levels: a requirement of 10 with maxPassLv 4
                // gives (10 - 4) / 10 = 0.6.
                Grids.GetChild(sceneIndex).GetChild(3).GetComponent<Image>().fillAmount = (GameData.ScenceJieSuoArray[sceneIndex] - DataManager.GetInstance().GameData.maxPassLv) / float.Parse(GameData.ScenceJieSuoArray[sceneIndex] + "");
                //赋值给条 是否拥有bool
                Grids.GetChild(sceneIndex).GetComponent<SkinItemCol>().isOwen = false;
            }

            // defaultScence is the same index MainPanel uses to pick the scene file, so this
            // marker matches the scene shown on the main menu.
            if (sceneIndex == DataManager.GetInstance().GameData.defaultScence)
            {
                Grids.GetChild(sceneIndex).GetChild(4).gameObject.SetActive(true);
            }
            else
            {
                Grids.GetChild(sceneIndex).GetChild(4).gameObject.SetActive(false);
            }
            sceneIndex++;
        }
    }

    Sprite GetGunSkinImg(string name)
    {
        return Resources.Load("Prefabs/UI/UIIcon/GunSkin/" + name, typeof(Sprite)) as Sprite;
    }

    Sprite GetScenceSkinImg(string name)
    {
        // Keys of the scene dictionary name sprites in the ScenceSkin folder.
        return Resources.Load("Prefabs/UI/UIIcon/ScenceSkin/" + name, typeof(Sprite)) as  Sprite;
    }

    public void CloseSkinPanel()
    {
        this.gameObject.SetActive(false);
    }
    public void OpenSkinPanel()
    {
        this.gameObject.SetActive(true);
    }
}
