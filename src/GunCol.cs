/*
 * Controls the cannon: aiming, firing pooled bullets, judging whether a level is cleared,
 * advancing levels, and unlocking gun and scene skins from saved stars and the highest level
 * reached. Fire spends GameData.bulletNum, and while DoubleBulletNum is positive each shot also
 * spawns a second bullet at Pos2 for the same cost. When the count reaches 0, CheckGame runs three
 * seconds later and calls NextLv if no Cube is above the lowest ZhuoMian. NextLv either schedules
 * the next small level through GameCol.LoadLV or, after small level 5, advances the big level,
 * saves and shows passPanel. CanFire and isStartFire are static and are set by GameCol.LoadLV.
 */
using System.Collections.Generic;
using UnityEngine;


public class GunCol : MonoBehaviour
{
    /// <summary>
    /// 武器的皮肤材质球
    /// </summary>
    public Material[] GunMaterials;
    public GameObject[] gunSkinObjs;
    /// <summary>
    /// 枪是发射状态
    /// </summary>
    public static bool CanFire;
    /// <summary>
    /// 炮筒上的广告
    /// </summary>
    public Texture texture;
    /// <summary>
    /// 炮管
    /// </summary>
    public Transform paoguan;

    /// <summary>
    /// 炮塔的动画
    /// </summary>
    public static Animator animator;
    /// <summary>
    /// Launch speed per bullet; ForceMode.VelocityChange ignores mass, so a bullet's mass has no
    /// effect on how fast it leaves.
    /// </summary>
    public int GunForForce = 500;
    private float times;

    /// <summary>
    /// 通关后的文字
    /// </summary>
    public GameObject textPass;
    /// <summary>
    /// 通关后的奖励气泡
    /// </summary>
    public GameObject textAddBullet;
    private int StarNum = 3;
    /// <summary>
    /// Pool key used to fetch bullets.
    /// </summary>
    private string BulletName = "Bullet";
    public GameObject passPanel;
    public GameObject failPanel;
    public GameObject revivePanel;

    public GameObject jishiImg;
    public Transform Pos1;
    public Transform Pos2;
    private float fireTimeJianGe = 0.3f;

    #region 屏幕点击方向
    /// <summary>
    /// ShootDirection maps the pointer's screen fraction onto these ranges.
    /// </summary>
    private float maxYRotation = 100;//点击范围
    private float maxXRotation = 20;
    private float minYRotation = 0;//点击范围
    private float minXRotation = 0;
    #endregion

    #region 重力系数
    /// <summary>
    /// Start writes G into Physics.gravity, which is global and so affects every rigidbody in the
    /// scene.
    /// </summary>
    public float G;
    #endregion

    // Use this for initialization
    void Start()
    {
        // animator is static, so PaoAnimator works only after a GunCol has run Start; with several
        // GunCols, the last one to start wins.
        animator = transform.GetChild(0).GetComponent<Animator>();
        Physics.gravity = new Vector3(0f, -G, 0f);
        // Assigning through .material creates a per-renderer material instance, so the shared
        // asset's texture stays unchanged.
        paoguan.GetComponent<Renderer>().material.mainTexture = texture;
        ChangeSkin(DataManager.GetInstance().GameData.defaultGunSkin);
        CheckGunSkinJieSuo();
        CheckScenceSkinJieSuo();
    }


    /// <summary>
    ///  改变枪皮肤
    /// </summary>
    /// <param name="index"></param>
    public void ChangeSkin(int index)
    {
        // Every skin object gets the same material, and index must be a valid position in
        // GunMaterials.
        foreach (var item in gunSkinObjs)
        {
            item.GetComponent<Renderer>().material = GunMaterials[index];
        }
    }

    /// <summary>
    /// 炮台动画
    /// </summary>
    public static void PaoAnimator(int typeID)
    {
        // 0 sets trigger ChuChang, 1 sets Fire, and any other value only prints a message.
        if (typeID == 0)
        {
            animator.SetTrigger("ChuChang");
        }
        else if (typeID == 1)
        {
            animator.SetTrigger("Fire");
        }
        else
        {
            print("武器没有此动画种类");
        }
    }
    /// <summary>
    /// 武器动画
    /// </summary>
    public void ShootDirection()
    {
        // Maps the pointer position to gun angles. At screen centre (0.5, 0.5), pitch is -10-5 =
        // -15 and yaw is (50-50)*0.4 = 0; at the right edge, yaw is 50*0.4 = 20. Clamping holds
        // pitch within -5 to -25 and yaw within -20 to 20.
        float x = Input.mousePosition.x / Screen.width;
        float y = Input.mousePosition.y / Screen.height;
        float moveUpAndDown = -Mathf.Clamp(y * maxXRotation, minXRotation, maxXRotation) - 5;
        float moveRightAndLeft = Mathf.Clamp(x * maxYRotation, minYRotation, maxYRotation) - 50;
        transform.eulerAngles = new Vector3(moveUpAndDown, moveRightAndLeft * 0.4f, 0); //两种不同方式均可
    }

    /// <summary>
    /// 获取子弹材质球
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private Material GetBulletMaterial(int index)
    {
        return Resources.Load<Material>("BulletMaterial/bullet" + index);
    }

    /// <summary>
    ///    发射方法
    /// </summary>
    public void Fire()
    {
        // times holds the last shot time, so shots are at least fireTimeJianGe apart.
        if (CanFire && Time.time - times > fireTimeJianGe)
        {
            // The single shot plays the fire sound, counts the shot, restarts the cooldown,
            // triggers the fire animation and shows the gun's child 1.
            if (GameData.bulletNum > 0 && GameData.DoubleBulletNum <= 0)
            {
                print("单发");
                #region 播放音效
                MonoSingleton<MusicMgr>.Instance.PlayEffect(MusicType.GameScence.fire, true, DataManager.GetInstance().GameData.sfxVolume);
                #endregion
                GameData.currentLvUseBulletNum += 1;//当前子弹消耗数+1
                times = Time.time;
                PaoAnimator(1);
                transform.GetChild(1).gameObject.SetActive(true);
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // If the pointer ray hits a collider within 10000 units, the gun turns to face the
                // hit point; otherwise it keeps its rotation.
                if (Physics.Raycast(ray, out hit, 10000))
                {
                    Vector3 lookDirection = hit.point - transform.position;
                    Quaternion lookRotation = Quaternion.LookRotation(lookDirection);
                    transform.rotation = lookRotation;
                }

                // The bullet is taken from the pool, given the level's bullet material, and
                // launched from Pos1 along Pos1's forward.
                GameObject obj = ObjectPool.GetInstance().GetObj(BulletName);
                obj.GetComponent<Renderer>().material = GetBulletMaterial(GameData.bulletIndex);
                obj.transform.position = Pos1.position;            // 设置位置
                obj.transform.rotation = Pos1.rotation;

                obj.GetComponent<Rigidbody>().AddForce(obj.transform.forward * GunForForce, ForceMode.VelocityChange);
                GameData.bulletNum -= 1;
            }
            else if (GameData.bulletNum > 0 && GameData.DoubleBulletNum > 0)
            {
                // The double shot launches a second pooled bullet from Pos2 but takes only one
                // bulletNum, and also uses up one DoubleBulletNum.
                print("双发");
                #region 播放音效
                MonoSingleton<MusicMgr>.Instance.PlayEffect(MusicType.GameScence.fire, true, DataManager.GetInstance().GameData.sfxVolume);
                #endregion
                GameData.currentLvUseBulletNum += 1;//当前子弹消耗数+1
                times = Time.time;
                PaoAnimator(1);
                transform.GetChild(1).gameObject.SetActive(true);
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 10000))
                {
                    Vector3 lookDirection = hit.point - transform.position;
                    Quaternion lookRotation = Quaternion.LookRotation(lookDirection);
                    transform.rotation = lookRotation;
                }

                GameObject obj = ObjectPool.GetInstance().GetObj(BulletName);
                obj.GetComponent<Renderer>().material = GetBulletMaterial(GameData.bulletIndex);
                obj.transform.position = Pos1.position;            // 设置位置
                obj.transform.rotation = Pos1.rotation;

                obj.GetComponent<Rigidbody>().AddForce(obj.transform.forward * GunForForce, ForceMode.VelocityChange);

                GameObject obj2 = ObjectPool.GetInstance().GetObj(BulletName);
                obj2.GetComponent<Renderer>().material = GetBulletMaterial(GameData.bulletIndex);
                obj2.transform.position = Pos2.position;            // 设置位置
                obj2.transform.rotation = Pos2.rotation;

                obj2.GetComponent<Rigidbody>().AddForce(obj2.transform.forward * GunForForce, ForceMode.VelocityChange);
                GameData.bulletNum -= 1;
                GameData.DoubleBulletNum -= 1;
            }


            // This check sits outside both shooting branches, so a tap made at 0 bullets after the
            // cooldown also schedules CheckGame.
            if (GameData.bulletNum == 0)
            {
                print("最后一个球检测");
                Invoke("CheckGame", 3);//最后一颗子弹发射三秒之后之后，该关卡是否已经是通过
            }
        }
    }

    /// <summary>
    ///  最后一颗子弹发射三秒之后之后，该关卡是否已经是通过
    /// 检测游戏
    /// </summary>
    public void CheckGame()
    {
        // A cube counts as cleared once its y is at or below the lowest ZhuoMian, and the level
        // passes when no Cube is above that height. With no ZhuoMian present the limit stays
        // 100000, so any cube below that counts as cleared.
        bool isPass = true;
        //1.检测有没有球没有消灭
        GameObject[] ZhuoMians;
        ZhuoMians = GameObject.FindGameObjectsWithTag("ZhuoMian");
        float ZhuoZhaoDown = 100000;
        foreach (GameObject item in ZhuoMians)
        {
            if (item.transform.position.y < ZhuoZhaoDown)
            {
                ZhuoZhaoDown = item.transform.position.y;
                Debug.Log("最低的桌面              " + ZhuoZhaoDown);
            }
        }

        GameObject[] Cubes;
        Cubes = GameObject.FindGameObjectsWithTag("Cube");//没有消灭小球
        Debug.Log("Cube数量              " + Cubes.Length);
        // With no Cube left, the level passes at once.
        if (Cubes.Length == 0)
        {
            isPass = true;
        }
        else
        {
            foreach (GameObject item in Cubes)
            {
                if (item.transform.position.y > (ZhuoZhaoDown))
                {
                    print(item.transform.position + "没过关的箱子高度");
                    isPass = false;
                }
            }
        }
        Debug.Log("是否过关    " + isPass);
        if (!isPass)
        {
            // jishiImg is shown only when no bullets remain; with bullets left nothing changes and
            // the player keeps shooting.
            if (GameData.bulletNum <= 0)
            {
                // 子弹发射三秒后还没过关失败
                jishiImg.SetActive(true);

            }
            else
            {
                Debug.Log("  。 剩余子弹    " + GameData.bulletNum);
                //继续等待，子弹三秒没发射
            }
        }
        else
        {
            NextLv();
        }
    }
    float time;
    /// <summary>
    /// Calls within 3 s of the last accepted one are ignored, so several calls close together
    /// advance the level only once.
    /// </summary>
    public void NextLv()
    {
        if (Time.time - time > 3)
        {
            jishiImg.SetActive(false);
            time = Time.time;
            GameCol.Instance.DestroyObj();
            // For small levels 1 to 4, leftover bullets add bulletNum × bulletScore to the score
            // and also become double shots. For example, 3 bullets left adds 3 × bulletScore and 3
            // DoubleBulletNum, so the next level's first three shots fire two bullets each. The
            // next small level loads after littlePassTime through the private LoadLV.
            if (GameData.currentLittleLv < 5)
            {
                GameData.currentLvScore += GameData.bulletNum * GameData.bulletScore;
                GameData.DoubleBulletNum += GameData.bulletNum;

                if (GameData.DoubleBulletNum > 0)
                {
                    textAddBullet.SetActive(true);
                }
                else
                {
                    textAddBullet.SetActive(false);
                }

                GameData.currentLittleLv++;
                textPass.SetActive(true);
                Invoke("LoadLV", GameData.littlePassTime);
            }
            else if (GameData.currentLittleLv == 5)
            {

                //进入下一大关,那就得先检测一下是不是发布新皮科肤
                CheckScenceSkinJieSuo();
                // After small level 5, the big level advances and wraps to 1 at MaxLv, the small
                // level resets to 1, maxPassLv rises if needed, and progress is saved before
                // passPanel shows. CheckScenceSkinJieSuo runs before maxPassLv is raised, so it
                // sees the previous value.
                GameData.currentLvScore += GameData.bulletNum * GameData.bulletScore;//为了客户好看，子弹得分转化为总分
                                                                                     //通关全部关卡,重新从头开始
                print("第" + GameData.currentBigLv + "关  使用了" + GameData.currentLvUseBulletNum + "球");

                // Analytics records the balls used in the finished big level under the key
                // level_N.
                Dictionary<string, string> m = new Dictionary<string, string>();
                m.Add("level_" + GameData.currentBigLv, "" + GameData.currentLvUseBulletNum);
                lygame.LyAnalytics.eventNum("count_level_ball", m);
                lygame.LyAnalytics.finishLevel("level_" + GameData.currentBigLv, "");	//关卡结束统计
                CheckGunSkinJieSuo();

                if (GameData.currentBigLv < DataManager.GetInstance().GameData.MaxLv)
                {
                    GameData.currentBigLv++;
                }
                else
                {
                    GameData.currentBigLv = 1;
                }
                GameData.currentLittleLv = 1;

                if (GameData.currentBigLv > DataManager.GetInstance().GameData.maxPassLv)
                {
                    DataManager.GetInstance().GameData.maxPassLv = GameData.currentBigLv;
                }

                DataManager.GetInstance().SaveByJson();
                passPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 计算枪皮肤解锁情况
    /// </summary>
    public void CheckGunSkinJieSuo()
    {
        // Sums the saved stars, and the highest-position GunJieSuoArray threshold met sets
        // ArrayIndex. The first ArrayIndex gunFile keys are then set to true, with a save after
        // each. For example, meeting [1] but not [2] gives 2, which unlocks gunFile[0] and
        // gunFile[1]. This method only sets keys to true and never relocks a skin.
        int StarNum = 0;
        int ArrayIndex = 0;
        //统计所有星星数
        foreach (var item in DataManager.GetInstance().GameData.starArray)
        {
            StarNum += item;
        }
        print(StarNum + " 所有星星数");
        //根据星星数计算解锁了那些木偶
        if (StarNum >= GameData.GunJieSuoArray[0])
        {
            ArrayIndex = 1;
        }
        if (StarNum >= GameData.GunJieSuoArray[1])
        {
            ArrayIndex = 2;
        }
        if (StarNum >= GameData.GunJieSuoArray[2])
        {
            ArrayIndex = 3;
        }
        if (StarNum >= GameData.GunJieSuoArray[3])
        {
            ArrayIndex = 4;
        }

        for (int index = 0; index < DataManager.GetInstance().GameData.GunSkinDic.Count; index++)
        {
            if (index < ArrayIndex)
            {
                DataManager.GetInstance().GameData.GunSkinDic[GameData.gunFile[index]] = true;//解锁木偶
                DataManager.GetInstance().SaveByJson();
            }
        }
    }
    /// <summary>
    /// 计算场景皮肤解锁情况
    /// </summary>
    public void CheckScenceSkinJieSuo()
    {
        // Same scheme as CheckGunSkinJieSuo, but it compares maxPassLv with the five
        // ScenceJieSuoArray thresholds and unlocks the first ArrayIndex scenceFile keys in
        // ScenceSkinDic.
        int LV = DataManager.GetInstance().GameData.maxPassLv;
        int ArrayIndex = 0;



        //根据关卡数计算解锁了那些场景
        if (LV >= GameData.ScenceJieSuoArray[0])
        {
            ArrayIndex = 1;
        }
        if (LV >= GameData.ScenceJieSuoArray[1])
        {
            ArrayIndex = 2;
        }
        if (LV >= GameData.ScenceJieSuoArray[2])
        {
            ArrayIndex = 3;
        }
        if (LV >= GameData.ScenceJieSuoArray[3])
        {
            ArrayIndex = 4;
        }
        if (LV >= GameData.ScenceJieSuoArray[4])
        {
            ArrayIndex = 5;
        }

        //确认场景数组
        for (int i = 0; i < DataManager.GetInstance().GameData.ScenceSkinDic.Count; i++)
        {
            //确认解锁的场景数
            if (i < ArrayIndex)
            {
                DataManager.GetInstance().GameData.ScenceSkinDic[GameData.scenceFile[i]] = true;//解锁场景
                DataManager.GetInstance().SaveByJson();
            }
        }
    }

    /// <summary>
    /// 加载下一个小关
    /// </summary>
    private void LoadLV()
    {
        // Invoked from NextLv after currentLittleLv has already been advanced, so it loads the
        // following small level.
        GameCol.Instance.LoadLV(GameData.currentBigLv, GameData.currentLittleLv);
        Debug.Log("  过关了      。。。。。。    剩余子弹    " + GameData.bulletNum);
    }

    // Update is called once per frame
    void Update()
    {
    }

    // 游戏开始时，点击屏幕方向
    public static bool isStartFire = false;
}
