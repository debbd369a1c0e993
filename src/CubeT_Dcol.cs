/*
 * Detaches the object from its parent after moving more than 2 units along z from its start.
 */
using UnityEngine;

using DG.Tweening;
public class CubeT_Dcol : MonoBehaviour {


	Vector3 v3;
	void Start () 
	{
		v3 = transform.position;
	}
	void Update () 
	{
		float dis =  v3.z - transform.position.z;
		if (Mathf.Abs (dis) > 2f) 
		{
			transform.parent = null;
		}
	}
}
