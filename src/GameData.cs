/// <summary>
/// The game's fixed tables (scenes, guns, unlocks, scores) and the state of the level being played.
/// </summary>
public static class GameData
{
    /// <summary>
    /// Scene art prefabs under Resources, in unlock order; scenceName and ScenceJieSuoArray follow it.
    /// </summary>
    public static string[] scenceFile = { "scence1", "scence2", "scence3", "scence4", "scence5" };
    public static string[] scenceName = { "客厅", "厨房", "书房", "花园", "天台" };
    /// <summary>
    /// The level that unlocks each scene; the first is owned from the start.
    /// </summary>
    public static int[] ScenceJieSuoArray = { 1, 5, 10, 20, 30 };

    /// <summary>
    /// Gun skins in unlock order. gunSkin5 is the reward for a store review.
    /// </summary>
    public static string[] gunFile = { "gunSkin1", "gunSkin2", "gunSkin3", "gunSkin4", "gunSkin5" };
    public static string[] gunName = { "铁炮", "铜炮", "银炮", "金炮", "好评炮" };
    /// <summary>
    /// Stars needed for each gun; the first is owned from the start.
    /// </summary>
    public static int[] GunJieSuoArray = { 0, 10, 30, 60, 90 };

    /// <summary>
    /// The score that earns three stars, one per level; level 1 at index 0.
    /// </summary>
    public static int[] normScoreArray = { 300, 320, 340, 360, 380, 400, 420, 440, 460, 480, 500, 520, 540, 560, 580, 600, 620, 640, 660, 680, 700, 720, 740, 760, 780, 800, 820, 840, 860, 880 };
    public static int cubeScore = 10;
    public static int bulletScore = 10;
    /// <summary>
    /// Seconds between a passed stage and the next one.
    /// </summary>
    public static float littlePassTime = 2f;

    public static int currentBigLv = 1;
    public static int currentLittleLv = 1;
    public static int bulletNum;
    public static int DoubleBulletNum;
    public static int currentLvScore;
    public static int currentLvStar;
    public static int currentLvUseBulletNum;
    /// <summary>
    /// Revives taken in this level.
    /// </summary>
    public static int receiveNum;
    public static int bulletIndex = 1;
    public static int cubeIndex = 1;
}
