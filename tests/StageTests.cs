/*
 * Covers the end of stages and levels, the score bar, the in-game HUD and moving tables. PassStage
 * clears a stage by loading it, waiting, knocking every box off and calling CheckGame, and the
 * tests then look at score, double shots, unlocks, saves and which panel is shown. Stage 5 ends
 * the level; after level 30 play wraps back to level 1.
 */
using System.Linq;
using lygame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests : GameTest
{
    /// <summary>
    /// Sets GameData.currentLittleLv to the same stage it loads, so the stage number matches the
    /// stage on screen when CheckGame runs. It returns the same gun so calls can be chained.
    /// </summary>
    static GunCol PassStage(GunCol gun, int little)
    {
        GameData.currentLittleLv = little;
        GameCol.Instance.LoadLV(GameData.currentBigLv, little);
        Host.Run(3.1f);
        KnockAllOff();
        gun.CheckGame();
        return gun;
    }

    [Fact]
    public void StageResult_AllBoxesDown_LeftoverBulletsScoreAndBecomeDoubleShots_NextStageFollows()
    {
        GunCol gun = PassStage(PlayLevel(1), 1);
        Assert.Equal(50, GameData.currentLvScore);
        // The 3 leftover bullets become 3 double shots, shown as "+3", and the score for stage 1
        // comes to 50.
        Assert.Equal(3, GameData.DoubleBulletNum);
        Assert.Equal("+3", gun.textAddBullet.GetComponent<Text>().text);
        Assert.True(gun.textPass.activeSelf);
        Assert.NotEqual("", gun.textPass.GetComponent<Text>().text);
        Host.Run(2.1f);
        Assert.False(gun.textPass.activeSelf);
        Assert.False(gun.textAddBullet.activeSelf);
        // After 2.1 s the pass texts are hidden and stage 2 is loaded: its last box is boli1 and
        // the label reads 1-2.
        Assert.Equal("boli1", Boxes().Last().name);
        Assert.Equal("关卡1-2", Named("GamePanel").GetComponent<GamePanel>().txtLv.text);
    }

    [Fact]
    public void StageResult_BoxesLeftWithoutBullets_StartsTheCountdown_WithBulletsWaits()
    {
        GunCol gun = PlayLevel(1);
        // With bullets left, CheckGame waits; only with bulletNum 0 does it start the countdown.
        gun.CheckGame();
        Assert.False(gun.jishiImg.activeSelf);
        GameData.bulletNum = 0;
        gun.CheckGame();
        Assert.True(gun.jishiImg.activeSelf);
    }

    [Fact]
    public void LevelPassed_AfterStageFive_UnlocksReportsSavesAndShowsThePassPanel()
    {
        GunCol gun = PlayLevel(1);
        // With 29 stars in slot 2, passing stage 5 unlocks the first two gun and scene skins,
        // reports the events and moves to level 2 stage 1.
        Saved.starArray[2] = 29;
        Saved.maxPassLv = 5;
        PassStage(gun, 5);
        Assert.Equal(new[] { true, true, false, false, false }, Saved.GunSkinDic.Values);
        Assert.Equal(new[] { true, true, false, false, false }, Saved.ScenceSkinDic.Values);
        Assert.Contains("count_level_ball level_1=0", SdkHost.Events);
        Assert.Contains("finishLevel level_1", SdkHost.Events);
        Assert.Equal(new[] { 2, 1 }, new[] { GameData.currentBigLv, GameData.currentLittleLv });
        Assert.True(gun.passPanel.activeSelf);
        Assert.Contains("\"gunSkin2\":true", SavedJson());
        // At 30 stars gunSkin3 unlocks, and passing level 1 with maxPassLv 1 raises maxPassLv to
        // 2.
        Saved.starArray[2] = 30;
        Saved.maxPassLv = 1;
        GameData.currentBigLv = 1;
        PassStage(gun, 5);
        Assert.True(Saved.GunSkinDic["gunSkin3"]);
        Assert.Equal(2, Saved.maxPassLv);
    }

    [Fact]
    public void LevelPassed_AfterTheLastLevel_WrapsToLevelOne()
    {
        GunCol gun = PlayLevel(1);
        Host.Run(3.1f);
        GameData.currentBigLv = 30;
        GameData.currentLittleLv = 5;
        GameData.currentLvScore = 250;
        // After level 30, NextLv sets currentBigLv back to 1. The panel still shows level 30, and
        // its stars go to slot 30 while slot 0 stays 0.
        gun.NextLv();
        Assert.Equal(1, GameData.currentBigLv);
        Assert.True(gun.passPanel.activeSelf);
        Assert.Equal("第30关", gun.passPanel.GetComponent<PassPanelCol>().txtLv.text);
        Host.Run(0.3f);
        Assert.Equal(new[] { 0, 3 }, new[] { Saved.starArray[0], Saved.starArray[30] });
    }

    [Fact]
    public void ScoreBar_ThresholdsAtFortySeventyAndHundredPercent_StarsAndFillFollowTheScore()
    {
        GunCol gun = PlayLevel(1);
        Host.Step();
        TopLineCol top = Find<TopLineCol>();
        Assert.Equal(new[] { "120", "210", "300" }, new[] { top.txtScore1.text, top.txtScore2.text, top.txtScore3.text });
        // Thresholds are 120, 210 and 300, and the fill runs from the first to the third. For
        // example, 150 gives (150 - 120) / (300 - 120) = 1/6 and 210 gives 0.5. Scores below 120
        // give 0, and scores above 300 stay at 1 with 3 stars.
        foreach ((int score, int stars, float fill) in new[] { (119, 0, 0f), (120, 1, 0f), (150, 1, 1 / 6f), (210, 2, 0.5f), (300, 3, 1f), (400, 3, 1f) })
        {
            GameData.currentLvScore = score;
            Host.Step();
            Assert.Equal(stars, GameData.currentLvStar);
            Assert.Equal(fill, top.progressLine.fillAmount, 4);
            Assert.Equal(score + "", top.txtCurrentScore.text);
            // The second star sprite becomes starLiang only from 2 stars.
            Assert.Equal(stars > 1 ? "starLiang" : "starBlack", top.star2.GetComponent<Image>().overrideSprite.name);
        }
    }

    [Fact]
    public void GameHud_ShowsBulletsAndStage_PauseStopsTimeWithAnAd_DesHidesTheScene()
    {
        GunCol gun = PlayLevel(1);
        GameData.DoubleBulletNum = 2;
        Host.Step();
        GamePanel hud = Find<GamePanel>();
        // Bullets and double shots show with a plus sign, and the stage shows as big-little.
        Assert.Equal(new[] { "+3", "+2", "关卡1-1" }, new[] { hud.txtBullet.text, hud.txtDoubleBullet.text, hud.txtLv.text });
        Click(hud.pauseBtn);
        Assert.True(hud.pausePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("pause", SdkHost.Ads);
        // desBtn removes the object tagged scence, and a replay from the pause panel does not
        // bring it back.
        Click(hud.desBtn);
        Assert.Null(GameObject.FindGameObjectWithTag("scence"));
        Host.Step();
        Click(hud.pausePanel.GetComponent<PausePanel>().repalyBtn);
        Assert.False(hud.pausePanel.activeSelf);
        Assert.Null(GameObject.FindGameObjectWithTag("scence"));
    }

    [Fact]
    public void MovingTables_MoveWithinTheirDistance_BoxesGetTheScriptAndLeaveWhenTheyDrift()
    {
        GunCol gun = PlayLevel(1);
        GameCol.Instance.LoadLV(1, 5);
        Transform table = Named("ZhuoMove_child").transform, box = table.GetChild(3);
        float y = table.position.y;
        Host.Step();
        // After one step, boxes on the moving table get CubeT_Dcol, and the table's child 2 is
        // hidden.
        Assert.NotNull(box.GetComponent<CubeT_Dcol>());
        Assert.False(table.GetChild(2).gameObject.activeSelf);
        Host.Run(0.5f);
        // The table rises about 0.5 in 0.5 s and is still below 1.1 above its start after 2.5 s,
        // so it stays within its distance.
        Assert.Equal(y + 0.5f, table.position.y, 1);
        Host.Run(2f);
        Assert.True(table.position.y < y + 1.1f);
        box.position = box.position + new Vector3(0, 0, 3);
        Host.Step();
        // A box pushed 3 along z is unparented from the table on the next step.
        Assert.Null(box.parent);

        GameCol.Instance.LoadLV(1, 5);
        // Takes the last child of Parent to reach the stage just loaded rather than an earlier
        // one.
        table = Named("Parent").transform.Cast<Transform>().Last().Find("ZhuoMove_child");
        table.GetComponent<ZhuoMove>().moveType = MoveType.Rotate;
        box = table.GetChild(3);
        Vector3 start = box.position;
        Host.Run(0.5f);
        Assert.NotNull(box.GetComponent<CubeRotateCol>());
        Assert.NotEqual(start, box.position);
        // In Rotate mode the box gets CubeRotateCol and moves while keeping its height.
        Assert.Equal(start.y, box.position.y, 3);

        GameCol.Instance.LoadLV(1, 5);
        table = Named("Parent").transform.Cast<Transform>().Last().Find("ZhuoMove_child");
        table.GetComponent<ZhuoMove>().moveType = MoveType.LeftRight;
        float x = table.position.x;
        Host.Run(0.5f);
        Assert.NotNull(table.GetChild(3).GetComponent<CubeL_RCol>());
        // In LeftRight mode the box gets CubeL_RCol and the table moves about 0.5 along x in 0.5
        // s.
        Assert.Equal(x + 0.5f, table.position.x, 1);
    }
}
