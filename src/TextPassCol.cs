/*
 * Shows one of five praise lines at random each time it is enabled. The integer Random.Range
 * excludes its upper bound, so indices 0 to 4 can come up. It hides itself after
 * GameData.littlePassTime seconds.
 */
using UnityEngine;
using DG.Tweening;
public class TextPassCol : MonoBehaviour {

    Vector3 v3;
    string[] tips = {"百发百中~！","令人窒息的操作", "干得不错~！", "弹无虚发~！","百步穿杨！" };
    
    private void OnEnable()
    {
        transform.GetComponent<UnityEngine.UI.Text>().text = tips[Random.Range(0, tips.Length)];
        
        Invoke("YinChang", GameData.littlePassTime);
    }

    //出现几秒后隐藏
    void YinChang()
    {
        gameObject.SetActive(false);
    }
    void FunctionOne()
    {
    }
    void Start () {
    }

	void Update () {
		
	}
}
