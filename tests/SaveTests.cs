/*
 * Checks that stars, the highest level, gun skins, music volume and the chosen scene written by
 * SaveByJson are read back after Fresh and a new StartGame.
 */
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void SavedData_StarsSkinsVolumesAndLevel_SurviveARestart()
    {
        StartGame();
        Assert.True(Saved.isNewPlayer);
        // A first start already writes maxPassLv 1 to the save.
        Assert.Contains("\"maxPassLv\":1", SavedJson());
        Saved.starArray[1] = 3;
        Saved.maxPassLv = 4;
        Saved.GunSkinDic["gunSkin2"] = true;
        Saved.musicVolume = 0.25;
        Saved.defaultScence = 1;
        DataManager.GetInstance().SaveByJson();

        Fresh();
        StartGame();

        Assert.Equal(3, Saved.starArray[1]);
        Assert.Equal(4, Saved.maxPassLv);
        Assert.True(Saved.GunSkinDic["gunSkin2"]);
        Assert.Equal(0.25, Saved.musicVolume);
        // defaultScence 1 restores the prefab named scence2 on the next start.
        Assert.Equal("scence2(Clone)", UnityEngine.GameObject.FindGameObjectWithTag("scence").name);
    }
}
