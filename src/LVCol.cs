using UnityEngine;

public class LVCol : MonoBehaviour
{
    /// <summary>
    ///特定关的初始子弹
    /// </summary>
    public int BulletCount = 100;

    /// <summary>
    /// Set on the prefab; no script reads it.
    /// </summary>
    public int BallNum;
    public int CubeNum;//箱子数量

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
