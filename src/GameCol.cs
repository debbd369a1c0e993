/*
 * Drives the main game scene. At startup it loads saved data and writes it back, opens a banner
 * ad, starts background music and spawns the saved default scene from the object pool. LoadLV is
 * the central entry point: it calls DestroyObj to clear the previous level and cache the level
 * parent, moves the player to the barrel start, and instantiates the level prefab under that
 * parent. It then styles the level's tables and cubes from the saved scene choice and the cube
 * material index. Level progress lives in static GameData fields shared with GunCol, which calls
 * LoadLV and DestroyObj when a level is passed. Update routes the Android back key to an exit
 * prompt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameCol : MonoBehaviour
{
    private GameObject txtNewPlayer;

    private static GameCol instance;
    /// <summary>
    /// Finds the scene's GameCol on first access and caches it; it returns null while no GameCol
    /// exists in the loaded scene.
    /// </summary>
    public static GameCol Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameCol>();
            }
            return instance;
        }
    }
    GameObject Player;
    Transform ZhuoPoss;
    Transform parent;
    Transform pos1, pos2;

    /// <summary>
    /// 炮炸桌子，子弹炸球
    /// </summary>
    public static int BoomForce = 2500;
    public static int BoomDictance = 15;

    /// <summary>
    /// Rigidbody settings that LoadLV applies by object name. "boli" pieces are heavier and get
    /// more linear drag, and "Gd" pieces are by far the heaviest at 70.
    /// </summary>
    private float cubeMass = 3;
    private float bigcubeMass = 6;
    private float boliMass = 8;
    private float GDMass = 70;
    private float boliDrag = 3.6f;
    private float Drag = 1.5f;
    private float angulrDrag = 0.3f;

    private void Awake()
    {
        // Loading in Awake makes saved data available before the Start methods of this scene run,
        // including this class's own Start, which saves it straight back.
        DataManager.GetInstance().LoadByJson();
        print(Application.persistentDataPath+ "/GameData.json");
    }

    private Material GetZhuoMaterial(string name)
    {
        // The name is appended to a fixed prefix, so "3" loads ZhuoMaterial/wenli_003.
        return Resources.Load<Material>("ZhuoMaterial/wenli_00" + name);
    }
    // Use this for initialization
    void Start()
    {

        DataManager.GetInstance().SaveByJson();

        lygame.LyAnalytics.eventNum("game_main");
        lygame.LyAds.openAd("banner", (bool isSuccess) =>
        {
            if (isSuccess)
            {//广告显示成功
                lygame.LyAnalytics.eventNum("ad_banner");
            }
        }, null);
            MonoSingleton<MusicMgr>.Instance.PlayBg(MusicType.BgMusic.bgMusic, true);
        // The saved defaultScence index picks the pool key from scenceFile, so the scene shown at
        // startup follows the player's saved choice.
        ObjectPool.GetInstance().GetObj(GameData.scenceFile[DataManager.GetInstance().GameData.defaultScence]);
    }

    /// <summary>
    /// Clears the current level: it destroys each child of the object named Parent, each
    /// Bullet-tagged object and each Cube-tagged object. It also caches parent, which LoadLV uses
    /// as the new level's parent, and resets timeScale to 1 so play runs at normal speed again.
    /// </summary>
    public void DestroyObj()
    {
        ZhuoPoss = GameObject.Find("ZhuoPoss").transform;
        Time.timeScale = 1f;
        parent = GameObject.Find("Parent").transform;
        print(parent);
        foreach (Transform item in parent)
        {

            Destroy(item.gameObject);
        }
        GameObject[] Bullets;
        Bullets = GameObject.FindGameObjectsWithTag("Bullet");
        if (Bullets.Length>0)
        {
            foreach (GameObject item in Bullets)
            {
                Destroy(item);
            }
        }
        GameObject[] CubeArray;
        CubeArray = GameObject.FindGameObjectsWithTag("Cube");
        if (CubeArray.Length > 0)
        {
            foreach (GameObject item in CubeArray)
            {
                // Each cube still present adds cubeScore; with three cubes left, the score grows
                // by three times cubeScore.
                GameData.currentLvScore += GameData.cubeScore;
                Destroy(item);
            }
        }
    }

    //穿过炮管
    public void PaoTuiHou()
    {
        // Snaps the player to PlayerPos2 and its rotation, with no tween afterwards, unlike
        // PaoMove.
        Player = GameObject.Find("Player");
        pos2 = GameObject.Find("PlayerPos2").transform;
        Player.transform.position = pos2.position;
        Player.transform.rotation = pos2.rotation;
    }


    //穿过炮管
    public void PaoMove()
    {
        // Places the player at PlayerPos2, then tweens it toward PlayerPos1 over 0.5 s with
        // DOTween.
        Player = GameObject.Find("Player");

        pos1 = GameObject.Find("PlayerPos1").transform;
        pos2 = GameObject.Find("PlayerPos2").transform;
        Player.transform.position = pos2.position;
        Player.transform.rotation = pos2.rotation;
        Player.transform.DOLocalMove(pos1.position, 0.5f);
    }

    /// <summary>
    /// 加载关卡
    /// </summary>
    /// <param name="bigLv">当前大关卡，第几处</param>
    /// <param name="littleLv">在那一处的小关卡，第几关</param>
    public void LoadLV(int bigLv, int littleLv = 1)
    {
        // DestroyObj must run first because it removes the old level and sets parent, which the
        // new level is attached to below.
        DestroyObj();
        // The hint text is reached by a fixed path: Canvas's first child, that child's first
        // child, then by name. Reordering those children breaks this lookup.
        txtNewPlayer=GameObject.Find("Canvas").transform.GetChild(0).GetChild(0).Find("txtNewPlayer").gameObject;


        // Small level 1 resets the per-level counters, reports the level start to analytics and
        // may swap the scene. Later small levels keep the score, the double-bullet count and the
        // cube material.
        if (littleLv == 1)
        {
            lygame.LyAnalytics.startLevel("level_" + bigLv);
            GameData.receiveNum = 0;//首次进入该关，重置被打狗次数
            GameData.currentLvScore = 0;
            GameData.DoubleBulletNum = 0;
            GameData.currentLvStar = 0;
            GameData.currentLvUseBulletNum = 0;
            TopLineCol.isNewLV = true;
            // The hint text is shown only on big level 1.
            if (bigLv == 1)
            {
                txtNewPlayer.gameObject.SetActive(true);
            }
            else
            {
                txtNewPlayer.gameObject.SetActive(false);
            }
            //通关特定关卡，换背景
            int index = 0;
            // index follows the position in ScenceJieSuoArray, so a match at position i swaps in
            // scenceFile[i]. For example, if bigLv equals ScenceJieSuoArray[2], scenceFile[2] is
            // taken from the pool.
            foreach (var item in GameData.ScenceJieSuoArray)
            {
                if (bigLv == item)
                {
                    GameObject current = GameObject.FindGameObjectWithTag("scence");
                    // The scene is swapped only when a scene is shown (desBtn may have hidden it)
                    // and its name differs. Renaming the new one keeps this check working later.
                    if (current == null || current.name == GameData.scenceFile[index])
                    {
                        print("特殊关卡 切换失败，正在使用此场景");
                    }
                    else
                    {
                        ObjectPool.GetInstance().RecycleGameBoj(current);
                        GameObject newScence = ObjectPool.GetInstance().GetObj(GameData.scenceFile[index]);
                        newScence.name = GameData.scenceFile[index];
                        print("特殊关卡 切换场景");
                    }
                }
                index++;
            }
        }
        else
        {
            txtNewPlayer.gameObject.SetActive(false);
        }
        // Every level load replays the barrel entry and clears isStartFire before the prefab is
        // built.
        GamePanel.isNewLv = true;//新关卡，剩余子弹文本重新回归正常
        PaoMove();
        GunCol.isStartFire = false;
        // bigLv and littleLv are joined with no separator, so big level 2, small level 3 loads
        // Prefabs/LV/LV_23. Its LVCol sets the starting bullet count.
        GameObject currentLV = Resources.Load<GameObject>("Prefabs/LV/LV_" + bigLv + "" + littleLv);
        currentLV = Instantiate(currentLV);
        GameData.bulletNum = currentLV.GetComponent<LVCol>().BulletCount;
        currentLV.transform.SetParent(parent);



        // For each child whose name contains "child": child 0 is hidden, child 2 is raised 1.1
        // units and given a BoxCollider, and children 1 and 2 are retextured by the saved scene
        // index. Index 0 or 3 uses materials 3 and 4, index 1 uses 2 for both, and index 2 or 4
        // uses 1 for both. Any other index keeps the prefab materials.
        foreach (Transform item in currentLV.transform)
        {
            if (item.name.Contains("child"))
            {
                print(DataManager.GetInstance().GameData.defaultScence);
                item.GetChild(0).gameObject.SetActive(false);
                item.GetChild(2).transform.position=new Vector3(item.GetChild(2).transform.position.x,item.GetChild(2).transform.position.y+1.1f,item.GetChild(2).transform.position.z);
                item.GetChild(2).gameObject.AddComponent<BoxCollider>();
                if (DataManager.GetInstance().GameData.defaultScence == 0 || DataManager.GetInstance().GameData.defaultScence == 3)
                {
                    item.GetChild(1).GetComponent<Renderer>().material = GetZhuoMaterial("3");
                    item.GetChild(2).GetComponent<Renderer>().material = GetZhuoMaterial("4");
                }
                else if (DataManager.GetInstance().GameData.defaultScence == 1)
                {
                    item.GetChild(1).GetComponent<Renderer>().material = GetZhuoMaterial("2");
                    item.GetChild(2).GetComponent<Renderer>().material = GetZhuoMaterial("2");
                }
                else if (DataManager.GetInstance().GameData.defaultScence == 2 || DataManager.GetInstance().GameData.defaultScence == 4)
                {
                    item.GetChild(1).GetComponent<Renderer>().material = GetZhuoMaterial("1");
                    item.GetChild(2).GetComponent<Renderer>().material = GetZhuoMaterial("1");
                }
            }
        }

        GameObject[] CubeArray;
        CubeArray = GameObject.FindGameObjectsWithTag("Cube");
        // The name checks run in order and the first match wins. Cylinder001 and Cylinder002 are
        // told apart here, while Box and Cone share the light settings. Objects that match none
        // keep their prefab Rigidbody values.
        foreach (GameObject item in CubeArray)
        {
            string itemName = item.name;
            if (itemName.Contains("Box") || itemName.Contains("Cylinder001") || itemName.Contains("Cone"))
            {
                item.GetComponent<Rigidbody>().mass = cubeMass;
                item.GetComponent<Rigidbody>().drag = Drag;
                item.GetComponent<Rigidbody>().angularDrag = angulrDrag;
            }
            else if (itemName.Contains("Cylinder002"))
            {
                item.GetComponent<Rigidbody>().mass = bigcubeMass;
                item.GetComponent<Rigidbody>().drag = Drag;
                item.GetComponent<Rigidbody>().angularDrag = angulrDrag;
            }
            else if (itemName.Contains("boli"))
            {
                item.GetComponent<Rigidbody>().mass = boliMass;
                item.GetComponent<Rigidbody>().drag = boliDrag;
                item.GetComponent<Rigidbody>().angularDrag = angulrDrag;
            }
            else if (itemName.Contains("Gd"))
            {
                item.GetComponent<Rigidbody>().mass = GDMass;
                item.GetComponent<Rigidbody>().drag = Drag;
                item.GetComponent<Rigidbody>().angularDrag = angulrDrag;
            }
        }

        // bulletIndex and cubeIndex are drawn only on small level 1. Int Random.Range excludes its
        // upper bound, so each is 1 to 5, choosing bullet1–bullet5 and cube1–cube5 for the whole
        // big level.
        if (littleLv == 1)
        {
            GameData.bulletIndex = Random.Range(1, 6);
            GameData.cubeIndex = Random.Range(1, 6);
            foreach (GameObject item in CubeArray)
            {
                // "Cyli" matches both cylinder kinds, so each Box, cylinder and Cone gets the
                // shared cube material.
                if (item.name.Contains("Box") || item.name.Contains("Cyli") || item.name.Contains("Cone"))
                {
                    item.GetComponent<Renderer>().material = GetCubeMaterial(GameData.cubeIndex);
                }
            }
        }
        else
        {
            foreach (GameObject item in CubeArray)
            {
                if (item.name.Contains("Box") || item.name.Contains("Cyli") || item.name.Contains("Cone"))
                {
                    item.GetComponent<Renderer>().material = GetCubeMaterial(GameData.cubeIndex);
                }
            }
        }

        // Firing is enabled only at the end of LoadLV, after the level has been built and styled.
        GunCol.CanFire = true;
    }

    /// <summary>
    /// 获取箱子材质球
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private Material GetCubeMaterial(int index)
    {
        return Resources.Load<Material>("CubeMaterial/cube" + index);
    }
    void Update()
    {
        #region 安卓按下返回健
        //在安卓平台下监听物理返回键
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            // The hardware back key, which Unity reports as Escape, opens the exit prompt, and
            // only on Android.
            OnGameExit();
        }
        #endregion
    }

    #region 关闭游戏
    /// <summary>
    /// 退出游戏按钮回调方法
    /// </summary>
    public void OnGameExit()
    {
        // The SDK shows an exit confirmation. The app quits only when the callback reports a
        // confirmed exit; otherwise play continues.
        lygame.LyGames.openExitGame((bool isConfirmExit) =>
        {
            if (isConfirmExit)
            {
                Application.Quit();
            }
        });
    }
    #endregion
}
