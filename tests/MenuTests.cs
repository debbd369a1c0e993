/*
 * Checks the main menu scene end to end, using the stub SDK and the host. Each test starts from
 * GameTest's fresh state and sets saved data, stub board entries or SdkHost switches. It then
 * clicks by invoking onClick and asserts on widget state, on SdkHost's event, toast and ad lists,
 * on Host.Sounds and on the saved JSON. Together the tests cover what the menu, level grid,
 * settings, leaderboard and skin panels show, and what their buttons open, hide, save or report.
 */
using System.Linq;
using lygame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static Text TextOf(Transform t) => t.GetComponent<Text>();

    [Fact]
    public void GameSceneStart_SendsGameMainOpensBannerPlaysMusicAndShowsTheChosenScene()
    {
        StartGame();
        Assert.Contains("game_main", SdkHost.Events);
        Assert.Contains("ad_banner", SdkHost.Events);
        Assert.Contains("banner", SdkHost.Ads);
        // Sounds are compared as (clip, volume, loop); Single means the music was started exactly
        // once, looping at full volume.
        Assert.Equal(("bgMusic", 1f, true), Host.Sounds.Single(s => s.clip == "bgMusic"));
        // At start the chosen scene art is an instantiated copy, hence the "(Clone)" suffix; the
        // default choice 0 gives scence1.
        Assert.Equal("scence1(Clone)", GameObject.FindGameObjectWithTag("scence").name);
    }

    [Fact]
    public void MainMenu_ShowsTotalStarsAndCannon_ButtonsOpenPanels_OnlyShowMainPanelClosesThem()
    {
        // No stars are saved here, so the 7 in the total-stars label can only come from the score
        // submitted to the stub board before the scene loads.
        LyGameRank.submitRankScore("1", "7", code => { });
        MainPanel main = StartGame();
        Assert.Equal("总星数:7", main.txtScore.text);
        Assert.False(main.GamePage.activeSelf);
        Assert.Equal(Named("PlayerPos2").transform.position, Named("Player").transform.position);
        // Buttons and panels are paired by index: each click must open the panel at its own place,
        // and OnlyShowMainPanel must close all four.
        Button[] buttons = { main.levelBtn, main.setBtn, main.rankBtn, main.skinBtn };
        GameObject[] panels = { main.levelPanel, main.setPanel, main.rankPanel, main.skinPanel };
        Assert.All(panels, p => Assert.False(p.activeSelf));
        foreach (Button b in buttons)
        {
            Click(b);
        }
        Assert.All(panels, p => Assert.True(p.activeSelf));
        main.OnlyShowMainPanel();
        Assert.All(panels, p => Assert.False(p.activeSelf));
    }

    [Fact]
    public void MainMenu_ReturningRestoresTheChosenSceneArt()
    {
        MainPanel main = StartGame();
        // Index 2 maps to scence3, and toggling the menu root off and on must bring it up. The
        // name carries no "(Clone)" suffix here, unlike at start.
        Saved.defaultScence = 2;
        main.transform.parent.gameObject.SetActive(false);
        main.transform.parent.gameObject.SetActive(true);
        Assert.Equal("scence3", GameObject.FindGameObjectWithTag("scence").name);
    }

    [Fact]
    public void PromoButtons_ShowIconsWhenTheSdkHasData_ClickReportsOpenResult_HideWithoutData()
    {
        MainPanel main = StartGame();
        Assert.True(main.promoButton_1.gameObject.activeSelf);
        // The stub's icon path for slot "2" is promote/icon_2.png, which shows up here as a sprite
        // named icon_2.
        Assert.Equal("icon_2", main.promoButton_2.GetComponent<Image>().sprite.name);
        Click(main.promoButton_1);
        SdkHost.PromoOpens = false;
        SdkHost.PromoData = false;
        // With no promotion data the second click still reports success=0, and both buttons are
        // then hidden. The test thus expects a click to refresh both slots, not just its own.
        Click(main.promoButton_2);
        Assert.Equal(new[] { "count_cpht success=1", "count_cpht success=0" }, SdkHost.Events.Where(e => e.StartsWith("count_cpht")));
        Assert.False(main.promoButton_1.gameObject.activeSelf);
        Assert.False(main.promoButton_2.gameObject.activeSelf);
    }

    [Fact]
    public void LevelSelect_ShowsStarsLocksAndMarkers_OpenLevelStarts_LockedDoesNothing()
    {
        MainPanel main = StartGame();
        Saved.maxPassLv = 2;
        // Level cells read starArray by level number: starArray[1] = 2 lights the first two of
        // cell 1's three stars.
        Saved.starArray[1] = 2;
        Click(main.levelBtn);
        Transform grid = Cell(1).parent;
        Assert.Equal(30, grid.Cast<Transform>().Count(c => c.gameObject.activeSelf));
        Assert.Equal("30", TextOf(Cell(30).GetChild(1).GetChild(1)).text);
        Transform stars = Cell(1).GetChild(1).GetChild(0);
        Assert.Equal(new[] { true, true, false }, stars.Cast<Transform>().Select(s => s.gameObject.activeSelf));
        // maxPassLv 2 leaves cells 1 and 2 open, so the lock (child 2) shows from cell 3 on.
        Assert.False(Cell(2).GetChild(2).gameObject.activeSelf);
        Assert.True(Cell(3).GetChild(2).gameObject.activeSelf);
        Assert.True(Cell(5).GetChild(3).gameObject.activeSelf);
        Assert.False(Cell(4).GetChild(3).gameObject.activeSelf);
        Host.Step();
        // Clicking locked cell 3 must not open the game page. After maxPassLv is raised to 30,
        // cell 30 starts: the menu root hides, currentBigLv is 30 and two boxes are placed.
        Click(Cell(3).GetComponent<Button>());
        Assert.False(main.GamePage.activeSelf);
        Saved.maxPassLv = 30;
        Click(Cell(30).GetComponent<Button>());
        Assert.True(main.GamePage.activeSelf);
        Assert.False(main.transform.parent.gameObject.activeSelf);
        Assert.Equal(30, GameData.currentBigLv);
        Assert.Equal(2, Boxes().Length);
    }

    [Fact]
    public void Settings_ShowsProfile_GenderAndVolumesLive_CloseChecksTheNameThenSubmitsAndSaves()
    {
        MainPanel main = StartGame();
        Click(main.setBtn);
        Host.Step();
        SetPanel set = main.setPanel.GetComponent<SetPanel>();
        Assert.Equal(1f, set.yinYueSld.value);
        // The chosen gender's label carries the 8a5695 colour; it moves to the woman label once
        // womanBtn is clicked.
        Assert.Contains("8a5695", set.txtMan.text);
        Click(set.womanBtn);
        Assert.Contains("8a5695", set.txtWoman.text);
        Assert.Equal("woman", set.headImg.overrideSprite.name);
        set.yinYueSld.value = 0.3f;
        set.yinXiaoSld.value = 0.6f;
        // Slider values reach MusicMgr only after a frame. The next click then sounds at the new
        // effect volume of 0.6.
        Host.Step();
        Assert.Equal(0.3f, MusicMgr.Instance.BgVolume);
        Assert.Equal(0.6f, MusicMgr.Instance.EffectVolmue);
        Click(set.womanBtn);
        Assert.Equal(("btnMusic", 0.6f, false), Host.Sounds.Last());

        // The stub's bad-word check is a case-insensitive substring match, so "shit happens" is
        // refused. The empty name is refused next, and the exact toast list shows no other toast
        // was raised.
        set.nameField.text = "shit happens";
        Click(set.CloseBtn);
        set.nameField.text = "";
        Click(set.CloseBtn);
        Assert.Equal(new[] { "昵称包含非法字符", "昵称不能为空" }, SdkHost.Toasts);
        Assert.True(main.setPanel.activeSelf);
        // A refused close saves nothing: musicVolume is still 1.0, though the slider sits at 0.3.
        Assert.Equal(1.0, Saved.musicVolume);

        set.nameField.text = "小明";
        Click(set.CloseBtn);
        Assert.Equal("设置成功", SdkHost.Toasts.Last());
        Assert.Equal("小明", LyGameRank.getSelfInfo("1").user_name);
        // Sex is 1 because womanBtn was the last gender chosen; the accepted close also saves the
        // 0.3 music volume and hides the panel.
        Assert.Equal(1, LyGameRank.getSelfInfo("1").sex);
        Assert.Contains("\"musicVolume\":0.3", SavedJson());
        Assert.False(main.setPanel.activeSelf);
    }

    [Fact]
    public void Leaderboard_ShowsWeekRowsWithMedalsThenRankIds_AndOwnEntry()
    {
        foreach (string name in new[] { "A", "B", "C" })
        {
            // 90 minus the letter's code gives A 25, B 24 and C 23.
            SdkHost.AddRankEntry(name, 90 - name[0]);
        }
        LyGameRank.submitUserInfo("1", new GameUserInfo { user_name = "me" }, code => { });
        // With 5 against three higher scores the player ranks 1 + 3 = 4th: rows one to three get
        // medal sprites, and row four hides its medal and shows the rank id 4.
        LyGameRank.submitRankScore("1", "5", code => { });
        MainPanel main = StartGame();
        Click(main.rankBtn);
        RankPanel rank = main.rankPanel.GetComponent<RankPanel>();
        Transform first = rank.grids.GetChild(0), fourth = rank.grids.GetChild(3);
        Assert.Equal("A", TextOf(first.GetChild(2)).text);
        Assert.Equal("25", TextOf(first.GetChild(4)).text);
        Assert.Equal("diyi", first.GetChild(0).GetComponent<Image>().overrideSprite.name);
        Assert.Equal("disan", rank.grids.GetChild(2).GetChild(0).GetComponent<Image>().overrideSprite.name);
        Assert.False(fourth.GetChild(0).gameObject.activeSelf);
        Assert.Equal("4", TextOf(fourth.GetChild(1).GetChild(0)).text);
        Assert.Equal("me", TextOf(fourth.GetChild(2)).text);
        Assert.Equal(new[] { "me", "4", "5" }, new[] { rank.txtMyName.text, rank.txtMyRank.text, rank.txtMyScore.text });
    }

    [Fact]
    public void Leaderboard_WithoutAScore_ShowsNoRowsAndDotsForTheRank()
    {
        MainPanel main = StartGame();
        Click(main.rankBtn);
        RankPanel rank = main.rankPanel.GetComponent<RankPanel>();
        Assert.False(rank.grids.GetChild(0).gameObject.activeSelf);
        // With no score submitted the stub's week list is empty and getSelfRankId is 0, which the
        // panel shows as dots.
        Assert.Equal("...", rank.txtMyRank.text);
    }

    [Fact]
    public void Skins_GunAndSceneTabs_OwnedOnesAreChosenAndSaved_LockedOpensTheTip()
    {
        MainPanel main = StartGame();
        Saved.GunSkinDic["gunSkin2"] = true;
        Saved.ScenceSkinDic["scence2"] = true;
        // Three stars in total give the 3/30 the locked gun skin's tip shows. Its fill of 0.9
        // agrees with 1 − 3/30.
        Saved.starArray[1] = 3;
        Click(main.skinBtn);
        Host.Run(0.2f);
        SkinPanel skin = main.skinPanel.GetComponent<SkinPanel>();
        Transform Item(int i) => skin.Grids.GetChild(i);
        Assert.Equal(5, skin.Grids.childCount);
        Assert.Equal("铜炮", TextOf(Item(1).GetChild(8)).text);
        Assert.Equal("gunSkin3", Item(2).GetChild(2).GetComponent<Image>().sprite.name);
        Assert.False(Item(1).GetChild(3).gameObject.activeSelf);
        Assert.Equal(0.9f, Item(2).GetChild(3).GetComponent<Image>().fillAmount, 3);
        Assert.True(Item(0).GetChild(4).gameObject.activeSelf);

        // Choosing the owned skin swaps the barrel material, saves index 1 and moves the chosen
        // marker (child 4) from item 0 to item 1.
        Click(Item(1).GetComponent<Button>());
        Assert.Equal("gunSkin2", Named("PaoGuan").GetComponent<Renderer>().material.name);
        Assert.Contains("\"defaultGunSkin\":1", SavedJson());
        Assert.True(Item(1).GetChild(4).gameObject.activeSelf);
        Assert.False(Item(0).GetChild(4).gameObject.activeSelf);
        Click(Item(2).GetComponent<Button>());
        SkinTipPanel tip = skin.transform.GetChild(1).GetComponent<SkinTipPanel>();
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal("3/30", tip.txtTiaoJian.text);
        // A frame passes before the tip's close button is clicked.
        Host.Step();
        Click(tip.closeBtn);
        Assert.False(tip.gameObject.activeSelf);

        Click(skin.scenceSkinBtn);
        Host.Run(0.2f);
        Assert.Equal("厨房", TextOf(Item(1).GetChild(8)).text);
        Click(Item(1).GetComponent<Button>());
        Assert.Equal("scence2", GameObject.FindGameObjectWithTag("scence").name);
        Assert.Contains("\"defaultScence\":1", SavedJson());
        GameObject.FindGameObjectWithTag("scence").SetActive(false); // as the HUD's desBtn leaves it
        // Item 0 must bring scence1 back even though the current scene art was hidden.
        Click(Item(0).GetComponent<Button>());
        Assert.Equal("scence1", GameObject.FindGameObjectWithTag("scence").name);
        Click(Item(3).GetComponent<Button>());
        Assert.Equal("1/20", tip.txtTiaoJian.text);
    }

    [Fact]
    public void Sound_MusicLoopsOnce_ClicksAndEffectsPlayAtTheSavedVolume()
    {
        StartGame();
        Saved.sfxVolume = 0.5;
        DataManager.GetInstance().SaveByJson();
        // Fresh starts a new player on the same save folder, so the second StartGame reads the
        // JSON written just before it. Single shows the music started once after Fresh, while the
        // click sounds at the saved 0.5.
        Fresh();
        MainPanel main = StartGame();
        Click(main.levelBtn);
        Assert.Equal(("bgMusic", 1f, true), Host.Sounds.Single(s => s.clip == "bgMusic"));
        Assert.Equal(("btnMusic", 0.5f, false), Host.Sounds.Last());
    }
}
