/*
 * Handles a fired bullet. It removes itself 6.5 seconds after Start. On its first floor ("Plane")
 * contact it hides its first child and is removed 1.5 seconds later. On its first "Cube" contact
 * it plays one touch sound. Both counters reset in OnEnable, so a re-enabled bullet reacts again.
 */
using UnityEngine;

public class BulletCol : MonoBehaviour {

    /// <summary>
    /// 防止子弹爆炸中线程过多   
    /// </summary>
    int CollisionNum = 0;

    GameObject gunCol;//获取 大炮 上的脚本
    int collNum = 0;//控制碰撞 音效 播放
    void Start()
    {
        gunCol = GameObject.Find("Player");
        Invoke("DestroyBullet", 6f);

    }

    void OnEnable() 
    {
        CollisionNum = 0;
        collNum = 0;
    }

    void DelatyAc() 
    {
        transform.gameObject.transform.GetChild(0).gameObject.SetActive(true);
    }
    

    void Update () 
    {

    }
    void OnCollisionEnter(Collision collision) 
    {
        if (collision.gameObject.tag == "Plane")
        {
            CollisionNum++;
            if (CollisionNum == 1) 
            {
                transform.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                Invoke("DestroyBullet", 1f);//延时销毁子弹
            }
            
           
        }
        else if (collision.gameObject.tag == "Cube")
        {
            collNum++;
            if (collNum == 1)
            {
                MonoSingleton<MusicMgr>.Instance.PlayEffect(MusicType.GameScence.touch, true, DataManager.GetInstance().GameData.sfxVolume);
            }

        }
        
    }

    void CheckGame() 
    {
      
    }
    void DestroyBullet() 
    {
        // Removal comes 0.5 seconds after this call, which adds to the 6 or 1 second Invoke
        // delays.
        Destroy(gameObject, 0.5f);
    }
}
