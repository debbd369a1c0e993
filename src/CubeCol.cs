/*
 * Drives a target block. Gravity is switched off 6 seconds after start unless firing has begun. A
 * block that lands on the floor scores once and shrinks away, and a bullet hit triggers the
 * response chosen by colliderType. Scoring only counts while the object is tagged "Cube", and the
 * tag is cleared after scoring, so later contacts or blasts never add the same block twice. The
 * block asks the Player's GunCol to CheckGame when it shrinks away, shatters or explodes, and a
 * jelly block asks 4 seconds after catching a bullet if few bullets remain.
 */
using UnityEngine;
using DG.Tweening;

#region 物体碰撞类型 
public enum ColliderType
{
   
    PuTong,
    BoLi,
    GuoDong,
    Boom
}
#endregion
public class CubeCol : MonoBehaviour {

   
    public ColliderType colliderType = ColliderType.PuTong;

    //销毁延时
    private float DesTime = 0.5f;

    /// <summary>
    /// 爆炸相关 参数
    /// </summary>
    public float BoomForce;           
    public float ForceDictance;     

    private Rigidbody rigid;
    private Animator animator;
    private Vector3 v3;//初始化位置
    GameObject gunCol;//获取 大炮 上的脚本

    bool isDicCube = false;//碰撞消失 条件
    void Start () 
    {
        gunCol = GameObject.Find("Player");
        v3 = transform.position;
        rigid = GetComponent<Rigidbody>();
        if (colliderType == ColliderType.GuoDong)
        {
            // Only GuoDong blocks fetch this Animator from their first child, and GuoDongTx, its
            // only user, runs only for that type.
            animator = transform.GetChild(0).GetComponent<Animator>();
        }
        rigid.useGravity = true;
        Invoke("yincangG", 6f);

    }
    void yincangG() 
    {
        print(GunCol.isStartFire + " shi  fou  kai  huole ");
        if (GunCol.isStartFire == false)
        {
            rigid.useGravity = false;
        }
        else 
        {
            rigid.useGravity = true;
        }
    }
    void Update () 
    {
        // The flag set in OnCollisionEnter is consumed here, so the shrink tween is started once
        // per floor hit.
        if (isDicCube == true)
        {
            DesCube();
            isDicCube = false;
        }

        // isStartFire is static on GunCol, so once any block is hit every block turns gravity back
        // on here each frame, overriding yincangG.
        if (GunCol.isStartFire == true)
        {
            print("  开火了");
            rigid.useGravity = true;
        }

        // The shrink tween drives the scale down, and once z scale reaches 0.8 or less the block
        // reports to GunCol and is destroyed.
        if (transform.localScale.z <= 0.8f) 
        {
            print("箱子 检测 是否过关");
            gunCol.GetComponent<GunCol>().CheckGame();
            Destroy(gameObject);
        }
    }

    void DesCube() 
    {
        transform.DOScale(Vector3.zero, 3f);
    }

    void Check() 
    {
       
    }
    void OnCollisionEnter(Collision collision)
    {
       
       

        // This object's own "Cube" tag is checked, so the floor score counts once and the tag is
        // cleared right after.
        if (collision.gameObject.tag == "Plane" && gameObject.tag == "Cube")
        {
            gameObject.tag = "Untagged";//防止B物体 与 A 物体碰撞 之后 检测到哥哥之后 重复加分
            GameData.currentLvScore += GameData.cubeScore;
            print(GameData.currentLvScore + "此 关 的分数");
            isDicCube = true;

        }
        if (collision.gameObject.tag == "Bullet" )
        {
            GunCol.isStartFire = true;
            print(GunCol.isStartFire + "  shifou kaihuo");
            switch (colliderType)
            {
                case ColliderType.PuTong:
                    break;
                case ColliderType.BoLi:
                    BoLiTX(collision);
                    break;
                case ColliderType.GuoDong:
                    GuoDongTx(collision);
                    break;
                case ColliderType.Boom:
                    BoomTx();
                    break;

            }
        }
    }

    /// <summary>
    /// 玻璃 碰撞类型 碰撞特效
    /// </summary>
    void BoLiTX(Collision collision) 
    {
        // This local named gameObject is the spawned effect, so Destroy(gameObject, 1f) below
        // removes the effect, while base.gameObject is the block itself.
        GameObject gameObject = Instantiate(GetTX("boli"), transform.position, collision.transform.rotation);
        // A cube already fallen on the floor is untagged and has scored.
        if (base.gameObject.tag == "Cube")
        {
            GameData.currentLvScore += GameData.cubeScore;
        }
     
        base.gameObject.tag = "Untagged";//防止B物体 与 A 物体碰撞 之后 检测到哥哥之后 重复加分

        print("boli 检测 是否过关");
        gunCol.GetComponent<GunCol>().CheckGame();
        Destroy(gameObject, 1f);
        Destroy(base.gameObject);
    }

    /// <summary>
    /// 果冻
    /// </summary>
    void GuoDongTx(Collision collision) 
    {

        animator.SetTrigger("gdTan");
        GameObject obj = Resources.Load<GameObject>("Prefabs/TX/GD_LanSe");
        GameObject gameObj = Instantiate(obj, collision.transform.position, collision.transform.rotation);
        
        Destroy(gameObj, 1f);
        // 在果冻 上 把子弹 产生的火 销毁掉子弹 销毁掉碰撞体  添加TAG 消失掉
        Destroy(collision.transform.GetComponent<SphereCollider>());//销毁掉子弹的碰撞体
        Destroy(collision.transform.GetComponent<Rigidbody>());      //销毁 子弹 rigid
        Destroy(collision.transform.GetChild(0).gameObject);         //销毁子弹 上的火特效 FireTX

        print(collision.transform.GetChild(0).name);
        // Untagging keeps this bullet out of the count taken in jiancha.
        collision.transform.tag = "Untagged";
        base.Invoke("jiancha", 4f);
        collision.transform.SetParent(this.transform);
        collision.transform.localPosition = Vector3.zero;
    

    }
    void jiancha() 
    {

        GameObject[] obj = GameObject.FindGameObjectsWithTag("Bullet");
        // One or no remaining "Bullet"-tagged objects is enough to ask GunCol for a level check.
        if (obj.Length <= 1)
        {
            gunCol.GetComponent<GunCol>().CheckGame();
        }
    }
    /// <summary>
    /// 爆炸 类型 碰撞特效
    /// </summary>
    void BoomTx() 
    {
        if (base.gameObject.tag == "Cube")
        {
            GameData.currentLvScore += GameData.cubeScore;
        }
        MonoSingleton<MusicMgr>.Instance.PlayEffect(MusicType.GameScence.boom, true, DataManager.GetInstance().GameData.sfxVolume);
        GameObject gameObject = Instantiate(GetTX("baozha"), transform.position, transform.rotation);
        // ForceDictance sets only the search radius here; the applied force and its falloff radius
        // come from GameCol's static BoomForce and BoomDictance.
        Collider[] colls = Physics.OverlapSphere(gameObject.transform.position, ForceDictance);
        foreach (var item in colls)
        {

            if (item.gameObject.GetComponent<Rigidbody>() != null)
            {
                print(GameCol.BoomForce);
                item.gameObject.GetComponent<Rigidbody>().AddExplosionForce(GameCol.BoomForce,
                    gameObject.transform.position,
                    GameCol.BoomDictance);

                //判断是否存在第种类型碰撞组件 需要这样处理
                if (item.gameObject.GetComponent<CubeCol>()!=null && item.gameObject.GetComponent<CubeCol>().colliderType == ColliderType.BoLi)
                {
                    GameObject _gameObject =  Instantiate(GetTX("boli"),  item.transform.position, item.transform.rotation);
                    if (item.gameObject.tag == "Cube")
                    {
                        GameData.currentLvScore += GameData.cubeScore;
                    }
                    item.gameObject.tag = "Untagged";
                    Destroy(_gameObject, 1f);
                    Destroy(item.gameObject);
                }
            }
            
        }
      
        base.gameObject.tag = "Untagged";//防止B物体 与 A 物体碰撞 之后 检测到哥哥之后 重复加分
        print("bao zha  检测 是否过关");
        gunCol.GetComponent<GunCol>().CheckGame();
        Destroy(gameObject, 1f);
        Destroy(base.gameObject);
    }

    GameObject GetTX(string name) 
    {
       // The as cast yields null when no GameObject prefab exists at Prefabs/TX/ plus the given
       // name.
       return Resources.Load("Prefabs/TX/" + name, typeof(GameObject)) as GameObject;     
        
    }

   
}
