/*
 * Fills the level-select grid. Awake sizes an InfinityGridLayoutGroup to the game data's MaxLv and
 * registers a callback. The grid calls that callback for each cell it shows, passing a zero-based
 * index. The callback stores the one-based level number on the cell's LvItemCol. CheckItem then
 * redraws the cell from that number: the level text, an unlock marker, stars for passed levels and
 * a locked child for the rest.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LvPageCol : MonoBehaviour
{

    InfinityGridLayoutGroup infinityGridLayoutGroup;
    int amount;
	Data data;

    void Awake()
    {
		data = DataManager.GetInstance().GameData;
        amount = data.MaxLv;
        // The grid is found by a fixed path under this object; if the path is missing, Find
        // returns null and the GetComponent call here throws.
        infinityGridLayoutGroup = transform.Find("Panel_Scroll/Viewport/Panel_Grid").GetComponent<InfinityGridLayoutGroup>();
        infinityGridLayoutGroup.SetAmount(amount);
        infinityGridLayoutGroup.updateChildrenCallback = UpdateChildrenCallback;
    }


    private void OnEnable()
    {

    }
    void Start()
    {

    }

    private void UpdateChildrenCallback(int index, Transform trans)
    {
        Debug.Log("UpdateChildrenCallback: index=" + index + " name:" + trans.name);
        // Grid index 0 becomes level 1, so lvShu runs from 1 to MaxLv when the grid's indices
        // cover 0 to MaxLv - 1.
        trans.GetComponent<LvItemCol>().lvShu = index + 1;
        CheckItem(trans);
    }




    void Update()
    {

    }

    void CheckItem(Transform item)
    {
        int index = item.GetComponent<LvItemCol>().lvShu;
        // The star count is read with the one-based level number as the array index.
        int star = data.starArray[index];
        item.GetChild(1).GetChild(1).GetComponent<Text>().text = index + "";
        item.GetChild(1).GetChild(2).GetComponent<Text>().text = index + "";
        bool openJieSuo = false;

        // Scans the whole array; any match with this level number turns on child 3, and duplicate
        // entries change nothing.
        foreach (int i in GameData.ScenceJieSuoArray)
        {
            if (i == index)
            {
                openJieSuo = true;
            }
        }
        item.GetChild(3).gameObject.SetActive(openJieSuo);

		// Levels up to and including maxPassLv count as passed; with maxPassLv 5, level 5 shows
		// its stars and level 6 shows the locked child 2.
		if (index <= data.maxPassLv)
        {
			//已通过关卡

			if (star == 0)
			{
				item.GetChild(1).GetChild(0).gameObject.SetActive(true);
				item.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(false);
				item.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(false);
				item.GetChild(1).GetChild(0).GetChild(2).gameObject.SetActive(false);
			}
			else if (star == 1)
			{
			    item.GetChild(1).GetChild(0).gameObject.SetActive(true);
				item.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);
				item.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(false);
				item.GetChild(1).GetChild(0).GetChild(2).gameObject.SetActive(false);
			}
			else if (star == 2)
			{
				item.GetChild(1).GetChild(0).gameObject.SetActive(true);
				item.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);
				item.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(true);
				item.GetChild(1).GetChild(0).GetChild(2).gameObject.SetActive(false);
			}
			else
			{
				// Any star value other than 0, 1 or 2, such as 3 or a negative number, lights all
				// three star children.
				item.GetChild(1).GetChild(0).gameObject.SetActive(true);
				item.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);
				item.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(true);
				item.GetChild(1).GetChild(0).GetChild(2).gameObject.SetActive(true);
			}

			item.GetChild(2).gameObject.SetActive(false);
		}
		else
		{
			//还没有通关
			item.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(false);
			item.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(false);
			item.GetChild(1).GetChild(0).GetChild(2).gameObject.SetActive(false);
			// Each star and the star container are all hidden, so a recycled cell that last showed
			// a passed level carries no stars over.
			item.GetChild(1).GetChild(0).gameObject.SetActive(false);
			item.GetChild(2).gameObject.SetActive(true);
		}
    }
}
