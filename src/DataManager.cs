using System.Collections.Generic;
using System.IO;
using LitJson;
using lygame;
using UnityEngine;

/// <summary>
/// Loads and saves the game data as GameData.json under persistentDataPath, and reads the player's
/// leaderboard entries from the SDK.
/// </summary>
public class DataManager
{
    private static DataManager instance;
    public Data GameData = new Data();
    /// <summary>
    /// The leaderboard mode that the game submits to.
    /// </summary>
    public string mode_id = "1";

    public static DataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new DataManager();
        }
        return instance;
    }

    public GameUserInfo UserInfo
    {
        get { return LyGameRank.getSelfInfo(mode_id); }
    }

    public List<GameRankUserInfo> WeekRankInfo
    {
        get { return LyGameRank.getWeekRankList(mode_id); }
    }

    private string FilePath
    {
        get { return Application.persistentDataPath + "/GameData.json"; }
    }

    /// <summary>
    /// Reads the saved file, or starts from the defaults when there is none.
    /// </summary>
    public void LoadByJson()
    {
        GameData = File.Exists(FilePath) ? JsonMapper.ToObject<Data>(File.ReadAllText(FilePath)) : new Data();
    }

    public void SaveByJson()
    {
        File.WriteAllText(FilePath, JsonMapper.ToJson(GameData));
    }
}
