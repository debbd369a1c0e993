/*
 * Shrinks the object from 40 to 5 times its scale over 4 seconds, each time it is enabled.
 */
using UnityEngine;
using DG.Tweening;
public class JiShiImg : MonoBehaviour {

    public GameObject revivePanel;

    public GameObject failPanel;
    //预制体生成就调用
    private void OnEnable()
    {
        transform.localScale = Vector3.one *40;
        transform.DOScale(new Vector3(5, 5, 5), 4);
    }

    void Start () {
		
	}

	void Update () {
		
	}
}
