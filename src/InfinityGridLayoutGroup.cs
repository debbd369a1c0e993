using UnityEngine;

/// <summary>
/// A grid of reused cells. When enabled it hands each of the first amount items to a cell through
/// updateChildrenCallback, copying the first cell when there are too few, and hides the rest.
/// </summary>
public class InfinityGridLayoutGroup : MonoBehaviour
{
    public System.Action<int, Transform> updateChildrenCallback;
    private int amount;

    public void SetAmount(int count)
    {
        amount = count;
    }

    void OnEnable()
    {
        if (updateChildrenCallback == null)
        {
            return;
        }
        while (transform.childCount < amount)
        {
            Instantiate(transform.GetChild(0).gameObject, transform);
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < amount);
            if (i < amount)
            {
                updateChildrenCallback(i, transform.GetChild(i));
            }
        }
    }
}
