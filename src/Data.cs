using System.Collections.Generic;

/// <summary>
/// What is saved in GameData.json: stars per level, the highest level reached, owned skins and the
/// chosen ones, volumes and whether the player is new.
/// </summary>
public class Data
{
    public int MaxLv = 30;
    /// <summary>
    /// Best stars, indexed by level number (index 0 unused).
    /// </summary>
    public int[] starArray;
    public int maxPassLv = 1;
    /// <summary>
    /// Owned skins by file name, in gunFile and scenceFile order.
    /// </summary>
    public Dictionary<string, bool> GunSkinDic = new Dictionary<string, bool>();
    public Dictionary<string, bool> ScenceSkinDic = new Dictionary<string, bool>();
    public int defaultGunSkin;
    public int defaultScence;
    public double musicVolume = 1;
    public double sfxVolume = 1;
    public bool isNewPlayer = true;

    public Data()
    {
        starArray = new int[MaxLv + 1];
        for (int i = 0; i < GameData.gunFile.Length; i++)
        {
            GunSkinDic[GameData.gunFile[i]] = i == 0;
        }
        for (int i = 0; i < GameData.scenceFile.Length; i++)
        {
            ScenceSkinDic[GameData.scenceFile[i]] = i == 0;
        }
    }

    /// <summary>
    /// The total of the best stars over all levels.
    /// </summary>
    public int GetMaxStar()
    {
        int sum = 0;
        foreach (int star in starArray)
        {
            sum += star;
        }
        return sum;
    }
}
