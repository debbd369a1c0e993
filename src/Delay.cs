/*
 * Hides its object on Start, then reactivates it after delayTime seconds through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class Delay : MonoBehaviour {


	public float delayTime=1f;

	void Start () 
	{
        gameObject.SetActive(false);
        Invoke("DelayFunc", delayTime);
	}


    void DelayFunc() 
	{
		gameObject.SetActive (true);
	}

}
