/*
 * Every time the object is enabled, it hides itself again 0.3 seconds later.
 */
using UnityEngine;

public class FireTxcOL : MonoBehaviour
{

    void OnEnable()
    {
        Invoke("YinCang", 0.3f);
    }

    void YinCang()
    {
        this.gameObject.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {

    }

}
