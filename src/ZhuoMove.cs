/*
 * Moves a table according to moveType. Top bobs it up and down and LeftRight slides it sideways,
 * both within Dictance of its start position, while Rotate spins it around its first child. On
 * start it hides children 0 and 2 and attaches the matching cube script to each child from the
 * fourth on, skipping any child that already has it.
 */
using UnityEngine;

public enum MoveType
{
    Top,
    LeftRight,
    Rotate
}

public class ZhuoMove : MonoBehaviour
{
    public MoveType moveType;
    public float Dictance = 1;
    public float Speed = 1;
    public float RotaSpeed = 20;
    Vector3 v3;
    // Use this for initialization
    void Start()
    {
        // The start position is the centre of the oscillation. It is captured once, so moving the
        // table later does not recentre it.
        v3 = transform.position;
        AddCubeScript();
    }

    void AddCubeScript()
    {
        int index = 0;
        if (moveType == MoveType.Top)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            foreach (Transform item in transform)
            {
                // index > 2 skips the first three children.
                if (index > 2)
                {
                    if (item.GetComponent<CubeT_Dcol>() == null)
                    {
                        item.gameObject.AddComponent<CubeT_Dcol>();
                    }
                }
                index++;
            }
        }
        else if (moveType == MoveType.LeftRight)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            foreach (Transform item in transform)
            {
                if (index > 2)
                {
                    if (item.GetComponent<CubeL_RCol>() == null)
                    {
                        item.gameObject.AddComponent<CubeL_RCol>();
                    }
                }
                index++;
            }
        }
        else if (moveType == MoveType.Rotate)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);

            foreach (Transform item in transform)
            {

                if (index > 2)
                {
                    if (item.GetComponent<CubeRotateCol>() == null)
                    {
                        item.gameObject.AddComponent<CubeRotateCol>();
                    }
                }
                index++;
            }
        }
    }

    float time;
    // Update is called once per frame
    void Update()
    {
        if (moveType == MoveType.Top)
        {
            // Speed flips sign at either limit, but at most once every 0.8 s, so it does not flip
            // back while still past the limit after overshooting. For example, with Dictance 1 and
            // Speed 1 starting at y 0, the table climbs to 1, then falls to -1, about two seconds
            // per leg.
            if (transform.position.y >= v3.y + Dictance)
            {
                if (Time.time - time > 0.8f)
                {
                    Speed = -Speed;
                    time = Time.time;
                }
            }
            else if (transform.position.y <= v3.y - Dictance)
            {
                if (Time.time - time > 0.8f)
                {
                    Speed = -Speed;
                    time = Time.time;
                }
            }
            transform.Translate(Vector3.up * Speed * Time.deltaTime);
        }
        else if (moveType == MoveType.LeftRight)
        {
            if (transform.position.x >= v3.x + Dictance)
            {
                if (Time.time - time > 0.8f)
                {
                    Speed = -Speed;
                    time = Time.time;
                }
            }
            else if (transform.position.x <= v3.x - Dictance)
            {
                if (Time.time - time > 0.8f)
                {
                    Speed = -Speed;
                    time = Time.time;
                }
            }
            transform.Translate(Vector3.right * Speed * Time.deltaTime);
        }
        else if (moveType == MoveType.Rotate)
        {
            // The pivot point and axis come from child 0. Start hid it, but a hidden child's
            // transform still follows the parent, and the turn rate is RotaSpeed degrees per
            // second.
            transform.RotateAround(transform.GetChild(0).position, transform.GetChild(0).up, RotaSpeed * Time.deltaTime);
        }

    }
}
