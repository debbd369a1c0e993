using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps hidden objects by name for reuse; a new copy of the prefab under Resources is made when
/// none is kept.
/// </summary>
public class ObjectPool
{
    private static ObjectPool instance;
    private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    public static ObjectPool GetInstance()
    {
        if (instance == null)
        {
            instance = new ObjectPool();
        }
        return instance;
    }

    /// <summary>
    /// A kept object shown again, else a new copy; destroyed ones are never handed out.
    /// </summary>
    public GameObject GetObj(string name)
    {
        if (pool.ContainsKey(name))
        {
            pool[name].RemoveAll(obj => obj == null);
            if (pool[name].Count > 0)
            {
                GameObject obj = pool[name][0];
                pool[name].RemoveAt(0);
                obj.SetActive(true);
                return obj;
            }
        }
        return GameObject.Instantiate(Resources.Load<GameObject>(name));
    }

    /// <summary>
    /// Hides the object and keeps it under its name without "(Clone)".
    /// </summary>
    public void RecycleGameBoj(GameObject obj)
    {
        obj.SetActive(false);
        string name = obj.name.Replace("(Clone)", "");
        if (!pool.ContainsKey(name))
        {
            pool[name] = new List<GameObject>();
        }
        pool[name].Add(obj);
    }
}
