/*
 * Drives the game's pop-up panels through the same helpers as a player would use: pause, the
 * out-of-ammo countdown, revive, fail, pass and the review prompt. Most tests start a level with
 * PlayLevel, open a panel or let time run, and then check four things: panel visibility,
 * Time.timeScale, GameData and saved JSON, and what SdkHost recorded as ads, events and toasts.
 * The revive and fail tests depend on each other through GameData.receiveNum: a finished revive
 * sets it to 1, and with 1 the next countdown skips the revive offer and goes straight to the fail
 * panel. A last test checks a Spine constraint and an attribute with no game state involved.
 */
using System.Linq;
using lygame;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    /// <summary>
    /// Activates the panel and steps the host once before returning its component, so assertions
    /// see the panel after its show logic has had a frame to run. Tests then click buttons on the
    /// returned component.
    /// </summary>
    static T Shown<T>(GameObject panel) where T : Component
    {
        panel.SetActive(true);
        Host.Step();
        return panel.GetComponent<T>();
    }

    [Fact]
    public void Pause_ResumeReplayFromStageOneAndBackToTheMenu()
    {
        GunCol gun = PlayLevel(1);
        GamePanel hud = Find<GamePanel>();
        Click(hud.pauseBtn);
        PausePanel pause = Shown<PausePanel>(hud.pausePanel);
        Click(pause.backGameBtn);
        Assert.Equal(1, Time.timeScale);
        Assert.False(hud.pausePanel.activeSelf);
        // Moves the stage forward so the replay below has something to undo: it must come back to
        // 1.
        GameData.currentLittleLv = 3;
        Click(hud.pauseBtn);
        Click(pause.repalyBtn);
        Assert.Equal(1, GameData.currentLittleLv);
        // Box2 being the last box shows stage one's layout was rebuilt, not stage three's.
        Assert.Equal("Box2", Boxes().Last().name);
        Click(hud.pauseBtn);
        Click(pause.backMainBtn);
        // One extra step before checking that the menu is shown and that every stage object under
        // Parent is gone.
        Host.Step();
        Assert.True(pause.MainPage.activeSelf);
        Assert.Equal(0, Named("Parent").transform.childCount);
        Assert.Empty(Boxes());
    }

    [Fact]
    public void OutOfAmmo_FourSecondCountdownThenFailLevelAndTheReviveOffer()
    {
        GunCol gun = PlayLevel(1);
        GameData.bulletNum = 0;
        gun.CheckGame();
        // At 2.05 s the countdown text reads "2" and the scale x is 22.5 to zero decimals. Another
        // 2 s ends it.
        Host.Run(2.05f);
        Assert.Equal("2", gun.jishiImg.GetComponent<JiShi>().txtJiShi.text);
        Assert.Equal(22.5f, gun.jishiImg.transform.localScale.x, 0);
        Host.Run(2f);
        Assert.Contains("failLevel level_1", SdkHost.Events);
        // receiveNum is still 0 and ads fill by default, so the revive panel is offered instead of
        // the fail panel.
        Assert.True(gun.revivePanel.activeSelf);
        Assert.False(gun.failPanel.activeSelf);
        Assert.False(gun.jishiImg.activeSelf);
    }

    [Fact]
    public void OutOfAmmo_AfterARevive_OrWithoutAnAd_GoesToTheFailPanel()
    {
        GunCol gun = PlayLevel(1);
        GameData.receiveNum = 1;
        // Activating the countdown object alone is enough to start it; CheckGame is not called
        // here.
        gun.jishiImg.SetActive(true);
        // With receiveNum 1 the player has already revived once, so the countdown ends on the fail
        // panel.
        Host.Run(4.1f);
        Assert.True(gun.failPanel.activeSelf);
        Assert.False(gun.revivePanel.activeSelf);
        gun.failPanel.SetActive(false);
        GameData.receiveNum = 0;
        // With no ad available the revive offer is skipped too, even though receiveNum is back to
        // 0.
        SdkHost.AdFill = false;
        gun.jishiImg.SetActive(true);
        Host.Run(4.1f);
        Assert.True(gun.failPanel.activeSelf);
    }

    [Fact]
    public void Revive_VideoRewardGivesEightBulletsAndResumes_NoAdShowsAToast_BackFails()
    {
        GunCol gun = PlayLevel(1);
        RevivePanelCol revive = Shown<RevivePanelCol>(gun.revivePanel);
        // Opening the revive panel freezes time until a revive or the back button.
        Assert.Equal(0, Time.timeScale);
        SdkHost.AdFill = false;
        Click(revive.voideReviveBtn);
        // With no ad the only result is this toast; the panel stays open and GameData is
        // untouched.
        Assert.Equal("暂无视频广告，请稍后再试", SdkHost.Toasts.Single());
        Assert.True(revive.gameObject.activeSelf);
        SdkHost.AdFill = true;
        Click(revive.voideReviveBtn);
        // A rewarded revive sets bullets to 8 and receiveNum to 1, which blocks a second revive in
        // the same level.
        Assert.Equal(new[] { 8, 1 }, new[] { GameData.bulletNum, GameData.receiveNum });
        Assert.Equal(1, Time.timeScale);
        Assert.False(revive.gameObject.activeSelf);
        Assert.Contains("ad_level_fail_fh", SdkHost.Events);
        gun.revivePanel.SetActive(true);
        // Leaving the revive panel by its back button shows the fail panel.
        Click(revive.backMainBtn);
        Assert.True(gun.failPanel.activeSelf);
    }

    [Fact]
    public void Revive_CountdownOfTenSecondsEndsOnTheFailPanel()
    {
        GunCol gun = PlayLevel(1);
        RevivePanelCol revive = Shown<RevivePanelCol>(gun.revivePanel);
        // At 5.05 s the text is "5", so the panel counts down from 10 in whole seconds and hands
        // over to the fail panel once 10 s have passed.
        Host.Run(5.05f);
        Assert.Equal("5", revive.txtJiShi.text);
        Host.Run(5f);
        Assert.True(gun.failPanel.activeSelf);
        Assert.False(revive.gameObject.activeSelf);
    }

    [Fact]
    public void Fail_StopsTimeWithAdAndSound_ShowsLevelAndScore_RestartsOrGoesBack()
    {
        GunCol gun = PlayLevel(1);
        // Stage 4 with a score of 40; the panel still shows "第1关", the big level, not the stage.
        GameData.currentLittleLv = 4;
        GameData.currentLvScore = 40;
        FailPanelCol fail = Shown<FailPanelCol>(gun.failPanel);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("level_fail", SdkHost.Ads);
        Assert.True(Heard("fail"));
        Assert.Equal(new[] { "第1关", "40" }, new[] { fail.txtLv.text, fail.txtScore.text });
        Click(fail.nextBtn);
        // The next button restarts the level at stage 1 with the score at 0 and time running
        // again.
        Assert.Equal(new[] { 1, 0 }, new[] { GameData.currentLittleLv, GameData.currentLvScore });
        Assert.Equal(1, Time.timeScale);
        Assert.False(fail.gameObject.activeSelf);
        gun.failPanel.SetActive(true);
        Click(fail.backBtn);
        Assert.True(fail.MainPage.activeSelf);
    }

    [Fact]
    public void Pass_SavesBestStarsSubmitsTheTotalShowsStarsOneByOne_NewPlayerGetsTheReviewPrompt()
    {
        GunCol gun = PlayLevel(1);
        // Slot 2 already holds 2 stars. With currentBigLv 2 the result goes to slot 1
        // (currentBigLv - 1), so the saved array starts 0,2,2 and the submitted rank score is 4 (0
        // + 2 + 2).
        Saved.starArray[2] = 2;
        GameData.currentBigLv = 2;
        GameData.currentLvStar = 2;
        GameData.currentLvScore = 250;
        PassPanelCol pass = Shown<PassPanelCol>(gun.passPanel);
        Assert.True(Heard("win"));
        Assert.Equal(new[] { "第1关", "250" }, new[] { pass.txtLv.text, pass.txtScore.text });
        // isNewPlayer is still true, so the review prompt opens and no win ad is shown.
        Assert.True(pass.pingLunPanel.activeSelf);
        Assert.DoesNotContain("level_win", SdkHost.Ads);
        Assert.False(pass.nextBtn.gameObject.activeSelf);
        // The stars appear one at a time: one is lit by 0.3 s and two by 0.5 s. The next button
        // stays hidden until 1.1 s.
        Host.Run(0.3f);
        Assert.Equal(new[] { true, false, false }, pass.Stars.Select(s => s.activeSelf));
        Host.Run(0.2f);
        Assert.Equal(new[] { true, true, false }, pass.Stars.Select(s => s.activeSelf));
        Assert.Equal(2, Saved.starArray[1]);
        Assert.Contains("\"starArray\":[0,2,2,", SavedJson());
        Assert.Equal("4", LyGameRank.getSelfRankScore("1", "all"));
        Host.Run(0.6f);
        Assert.True(pass.nextBtn.gameObject.activeSelf);
        Click(pass.nextBtn);
        // The next button leaves the level with GameData.bulletNum at 4 and the pass panel closed.
        Assert.Equal(4, GameData.bulletNum);
        Assert.False(pass.gameObject.activeSelf);
    }

    [Fact]
    public void Pass_KnownPlayerGetsTheWinAd_LowerStarsKeepTheBest_BackGoesToTheMenu()
    {
        GunCol gun = PlayLevel(1);
        Saved.isNewPlayer = false;
        // The saved best of 3 must survive a new result of 1 star.
        Saved.starArray[1] = 3;
        GameData.currentBigLv = 2;
        GameData.currentLvStar = 1;
        PassPanelCol pass = Shown<PassPanelCol>(gun.passPanel);
        Assert.Contains("level_win", SdkHost.Ads);
        Assert.False(pass.pingLunPanel.activeSelf);
        Host.Run(0.6f);
        Assert.Equal(3, Saved.starArray[1]);
        Click(pass.backBtn);
        Assert.True(pass.MainPage.activeSelf);
        Assert.False(pass.gameObject.activeSelf);
    }

    [Fact]
    public void ReviewPrompt_OpeningClearsNewPlayer_GoReviewsAndUnlocksGunSkin5_CloseHides()
    {
        GunCol gun = PlayLevel(1);
        GameObject prompt = gun.passPanel.GetComponent<PassPanelCol>().pingLunPanel;
        PingLunPanelCol review = Shown<PingLunPanelCol>(prompt);
        // Just opening the prompt saves isNewPlayer as false, before any button is pressed.
        Assert.Contains("\"isNewPlayer\":false", SavedJson());
        Click(review.qianWangBtn);
        Assert.Contains("openComment", SdkHost.Events);
        // The go button records openComment and saves gunSkin5 as unlocked.
        Assert.Contains("\"gunSkin5\":true", SavedJson());
        Assert.False(prompt.activeSelf);
        prompt.SetActive(true);
        Click(review.closeBtn);
        Assert.False(prompt.activeSelf);
    }

    /// <summary>
    /// Counts DoUpdate calls so the test can tell whether the nearest SkeletonUtility still drives
    /// the constraint.
    /// </summary>
    class CountingConstraint : SkeletonUtilityConstraint
    {
        public int updates;

        public override void DoUpdate() => updates++;
    }

    /// <summary>
    /// Exists only to be read back by reflection in the test below; its value is never used.
    /// </summary>
    [SpineAtlasRegion("atlasAsset")]
    public string region;

    [Fact]
    public void SpineConstraint_RegistersWithTheNearestUtilityWhileEnabled()
    {
        GameObject rig = new GameObject("Rig");
        rig.AddComponent<SkeletonUtility>();
        GameObject bone = new GameObject("Bone");
        bone.transform.SetParent(rig.transform);
        CountingConstraint constraint = bone.AddComponent<CountingConstraint>();
        // Adding the constraint to a child of the rig also gives that child a SkeletonUtilityBone.
        Assert.NotNull(bone.GetComponent<SkeletonUtilityBone>());
        Host.Run(0.1f);
        // Three updates in 0.1 s while enabled, and none more after disabling: the constraint is
        // only driven while it is enabled.
        Assert.Equal(3, constraint.updates);
        constraint.enabled = false;
        Host.Run(0.1f);
        Assert.Equal(3, constraint.updates);
        var attribute = (SpineAtlasRegion)typeof(PanelTests).GetField("region").GetCustomAttributes(true).Single();
        Assert.Equal("atlasAsset", attribute.atlasAssetField);
    }
}
