/*
 * Wires a skin list item's button for either a scene skin or a gun skin. Owned items switch to the
 * skin, store its index as the default and save. They then move the selection marker, child 4, to
 * this item among its siblings. Unowned items pass their type and index to the skin tip panel and
 * open it. Awake caches the button and the tip panel, so both must exist before the item wakes.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkinItemCol : MonoBehaviour {
    //编号
    public int index;
    //是否拥有
    public bool isOwen;
    //类型
    public SkinType skinType;
    Button btn;

    GameObject skinTipPanel;
    private void OnEnable()
    {
        // Listeners are bound 0.1s after enabling, so that index, isOwen and skinType set by the
        // creator right after activation are already in place; until then a click does nothing.
        btn.onClick.RemoveAllListeners();
        Invoke("Delaty",0.1f);
    }
    void Delaty () {
        // Listeners are cleared again because two enables within 0.1s queue two calls. Each call
        // starts from an empty list, so only one listener remains.
        btn.onClick.RemoveAllListeners();
        if(skinType == SkinType.scenceSkin)
        {
            if (isOwen)
            {
                btn.onClick.AddListener(() =>
                {
                    GameObject ob =GameObject.FindGameObjectWithTag("scence");
                    // Active scene objects are renamed to their scenceFile key, so the name check
                    // spots the scene already in use. None is found while desBtn has hidden it.
                    if(ob != null && ob.name == GameData.scenceFile[index])
                    {
                        print("切换失败，正在使用此场景");
                    }
                    else
                    {
                        if (ob != null)
                        {
                            // The current scene goes back to the pool before the new one is taken
                            // from it under its scenceFile key.
                            ObjectPool.GetInstance().RecycleGameBoj(ob);
                        }
                        GameObject scence= ObjectPool.GetInstance().GetObj(GameData.scenceFile[index]);
                        // The rename lets the name check above recognize this scene on a later
                        // click.
                        scence.name = GameData.scenceFile[index];
                        print("切换场景");
                        DataManager.GetInstance().GameData.defaultScence = index;
                        DataManager.GetInstance().SaveByJson();

                    }
                    // Every sibling needs a child at index 4. The marker is turned on for this
                    // item even when the switch was refused.
                    foreach (Transform ch in transform.parent)
                    {
                        ch.GetChild(4).gameObject.SetActive(false);
                    }
                    gameObject.transform.GetChild(4).gameObject.SetActive(true);
                });
            }
            else
            {
                btn.onClick.AddListener(()=> {

                    skinTipPanel.GetComponent<SkinTipPanel>().tipSkinType = skinType;
                    skinTipPanel.GetComponent<SkinTipPanel>().index =index;
                    skinTipPanel.SetActive(true);

                    print("没有 拥有 此场景");
                });
            }
        }
        else if(skinType == SkinType.GunSkin)
        {
            if (isOwen)
            {
                btn.onClick.AddListener(() => {
                    // Finds the Player object by name on each click, and its GunCol applies the
                    // skin by index.
                    GameObject gun= GameObject.Find("Player");
                    gun.GetComponent<GunCol>().ChangeSkin(index);
                    DataManager.GetInstance().GameData.defaultGunSkin = index;
                    DataManager.GetInstance().SaveByJson();
                    print("切换 炮皮肤成功  保存");
                    foreach (Transform ch in transform.parent)
                    {
                        ch.GetChild(4).gameObject.SetActive(false);
                    }
                    gameObject.transform.GetChild(4).gameObject.SetActive(true);
                });
            }
            else
            {

                btn.onClick.AddListener(() => {
                    skinTipPanel.GetComponent<SkinTipPanel>().tipSkinType = skinType;
                    skinTipPanel.GetComponent<SkinTipPanel>().index = index;
                    skinTipPanel.SetActive(true);
                    print("没有 拥有 此炮 皮肤");
                });
            }
        }

    }
    private void Awake()
    {
        btn = gameObject.GetComponent<Button>();
        // The tip panel is the second child of the object named SkinPanel.
        skinTipPanel = GameObject.Find("SkinPanel").transform.GetChild(1).gameObject;
    }
    void Update () {
		
	}
    /// <summary>
    /// Returns null when no asset by that name exists in the GunSkin icon folder or when it is not
    /// a Sprite.
    /// </summary>
    private Sprite GetGunSkinImg(string name)
    {
        return Resources.Load("Prefabs/UI/UIIcon/GunSkin/" + name, typeof(Sprite)) as Sprite;
    }
    private Sprite GetScenceSkinImg(string name)
    {
        return Resources.Load("Prefabs/UI/UIIcon/ScenceSkin/" + name, typeof(Sprite)) as Sprite;
    }
}
