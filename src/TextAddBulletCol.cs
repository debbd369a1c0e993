/*
 * Shows the current bullet count as "+N" each time it is enabled. It hides itself after
 * GameData.littlePassTime seconds of scaled time, so it stays up while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class TextAddBulletCol : MonoBehaviour {
    
    Text txtNum;
    public Transform starPos;
    public Transform endPos;


    private void Awake()
    {
        txtNum = gameObject.GetComponent<Text>();       
    }
    private void OnEnable()
    {
        txtNum.text = "+"+GameData.bulletNum;  
        Invoke("YinChang", GameData.littlePassTime);       
    }
    //出现几秒后隐藏
    void YinChang()
    {
        
        gameObject.SetActive(false);
    }

    void Start () {
        
    }

	void Update () {
		
	}
}
