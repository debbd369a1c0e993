/*
 * Detaches the object from its parent once it has moved more than 0.8 units along y from its
 * starting position.
 */
using UnityEngine;
public class CubeRotateCol : MonoBehaviour
{

    private Vector3 v3;
    void Start()
    {
        v3 = transform.position;
    }
    void Update()
    {

        float dis = (v3.y - transform.position.y) ;
        if (Mathf.Abs(dis)>0.8f)
        {
           transform.parent = null;
        }
    }
}
