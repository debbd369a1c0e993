/*
 * Builds every scene and prefab the game loads out of plain GameObjects and components, in place
 * of authored assets. Register hands the host two scene builders and one builder delegate per
 * prefab key; nothing is built until the host calls a delegate. BuildGameScene makes the world
 * objects and the canvas, then passes the panels it made to BuildMenu and BuildPlayer, which wire
 * them into the menu and gun scripts. Stage, Table, Box, Body and Make build the level layouts.
 * DescribeMenu later reads back which of the built panels are active.
 */
using System;
using lygame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part for the game: registers the boot scene, "GameScence" and the prefabs
/// under Resources, with the objects, names, tags and inspector fields that the scripts look up.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// Registers scene 0 (boot), scene 1 ("GameScence") and every prefab the game loads.
    /// </summary>
    public static void Register()
    {
        // The boot scene holds only an object carrying GameLoder; everything else comes from the
        // delegates below.
        Host.RegisterScene("Loder", () => Make("GameLoder", null).AddComponent<GameLoder>());
        Host.RegisterScene("GameScence", BuildGameScene);
        Host.RegisterPrefab("Bullet", () =>
        {
            // The object is named "Bullet" like its key. ObjectPool.RecycleGameBoj files objects
            // under their name without "(Clone)", so a recycled bullet lands under the key GetObj
            // is called with.
            GameObject bullet = Body("Bullet", null, "Bullet");
            bullet.AddComponent<SphereCollider>();
            bullet.AddComponent<BulletCol>();
            // The FireTX child is parented to the bullet, so it moves and is recycled with it.
            Make("FireTX", bullet.transform);
            return bullet;
        });
        foreach (string scence in GameData.scenceFile)
        {
            // Each foreach iteration has its own scence variable, so each lambda builds its own
            // scene name. Every scene prefab is tagged "scence".
            Host.RegisterPrefab(scence, () => Make(scence, null, "scence"));
        }
        foreach (string tx in new[] { "boli", "baozha", "GD_LanSe" })
        {
            Host.RegisterPrefab("Prefabs/TX/" + tx, () =>
            {
                // The object is named tx, not the full "Prefabs/TX/..." key.
                GameObject effect = Make(tx, null);
                effect.AddComponent<ParticleSystem>();
                effect.AddComponent<TXTimeCol>();
                return effect;
            });
        }
        // A stage for every level and stage; its kind follows the stage number. Level 2 opens with
        // three plain boxes and four bullets.
        string[][] kinds =
        {
            new[] { "Box1", "Box2" },
            new[] { "Box1", "boli1" },
            new[] { "Box1", "Gd1" },
            new[] { "Box1", "Box_boom", "boli1" },
            new[] { "Box1", "Box2", "moving" },
        };
        // The default MaxLv of 30 and the five kinds give 150 stage prefabs.
        int maxLv = new Data().MaxLv;
        for (int big = 1; big <= maxLv; big++)
        {
            for (int little = 1; little <= kinds.Length; little++)
            {
                bool levelTwo = big == 2 && little == 1;
                string[] boxes = levelTwo ? new[] { "Box1", "Box2", "Box3" } : kinds[little - 1];
                // Keys join the two numbers: big 1, little 2 gives "LV_12"; big 11, little 1 gives
                // "LV_111". Because little never passes 5, no two keys clash. levelTwo and boxes
                // are declared inside the loop body, so each lambda keeps its own values; big and
                // little are not captured.
                Host.RegisterPrefab("Prefabs/LV/LV_" + big + little, () => Stage(levelTwo ? 4 : 3, boxes));
            }
        }
    }

    /// <summary>
    /// A stage: an LVCol with its bullets, a table with the boxes on it, the floor. "moving" puts
    /// the last box on a table with ZhuoMove.
    /// </summary>
    static GameObject Stage(int bullets, params string[] boxes)
    {
        GameObject stage = Make("LV", null);
        // The stage for level 2, stage 1 gets 4 bullets; every other stage gets 3.
        stage.AddComponent<LVCol>().BulletCount = bullets;
        // The table is placed before any box, because Box positions boxes from the table's
        // position.
        Transform table = Table("Zhuo_child", stage.transform, new Vector3(0, 0, 10));
        // The floor sits 5 units below the table at the same depth and is tagged "Plane".
        Make("Plane", stage.transform, "Plane").AddComponent<BoxCollider>().transform.position = new Vector3(0, -5, 10);
        for (int i = 0; i < boxes.Length; i++)
        {
            if (boxes[i] == "moving")
            {
                // Each "moving" entry adds a second table at x 4, so its box sits apart from the
                // ones on the plain table.
                Transform moving = Table("ZhuoMove_child", stage.transform, new Vector3(4, 0, 10));
                moving.gameObject.AddComponent<ZhuoMove>().moveType = MoveType.Top;
                // The box keeps its index as its slot. In kind 5, "moving" is index 2, so the box
                // lands at x 4 + 1 = 5.
                Box("Box_move", moving, i);
                continue;
            }
            // Every name other than "moving" goes on the shared table, one slot per index.
            Box(boxes[i], table, i);
        }
        return stage;
    }

    static Transform Table(string name, Transform parent, Vector3 position)
    {
        Transform table = Make(name, parent).transform;
        table.position = position;
        Body("TableLeg", table, "Untagged");
        Body("TableBody", table, "Untagged");
        // Only the top carries the "ZhuoMian" tag; leg and body are untagged. The top is lifted
        // one unit in the table's own space.
        Body("TableTop", table, "ZhuoMian").transform.localPosition = new Vector3(0, 1, 0);
        return table;
    }

    static void Box(string name, Transform parent, int slot)
    {
        // Body adds the Rigidbody and Renderer; the "Cube" tag marks every box.
        GameObject box = Body(name, parent, "Cube");
        box.AddComponent<BoxCollider>();
        // This is a world position: slot 0, 1, 2 put the box at x -1, 0, +1 from the table, 3
        // units up.
        box.transform.position = parent.position + new Vector3(slot - 1, 3, 0);
        CubeCol cube = box.AddComponent<CubeCol>();
        cube.ForceDictance = 5;
        // The checks run in this order and the first match wins. "boli1" becomes BoLi, "Gd1"
        // GuoDong and "Box_boom" Boom, while "Box1", "Box2", "Box3" and "Box_move" keep CubeCol's
        // own colliderType.
        if (name.Contains("boli"))
        {
            cube.colliderType = ColliderType.BoLi;
        }
        else if (name.Contains("Gd"))
        {
            cube.colliderType = ColliderType.GuoDong;
            // Only GuoDong boxes get the GdBody child with an Animator.
            Make("GdBody", box.transform).AddComponent<Animator>();
        }
        else if (name.Contains("boom"))
        {
            cube.colliderType = ColliderType.Boom;
        }
    }

    static GameObject Body(string name, Transform parent, string tag)
    {
        // Used for the bullet, table parts and boxes, so each of them gets a Rigidbody and a
        // Renderer.
        GameObject go = Make(name, parent, tag);
        go.AddComponent<Rigidbody>();
        go.AddComponent<Renderer>();
        return go;
    }

    static GameObject Make(string name, Transform parent, string tag = "Untagged", bool active = true)
    {
        // The tag is set in the initializer, before the object is parented or deactivated.
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null)
        {
            // Passing false keeps the new object's local transform, so it starts at its parent's
            // origin. Callers that need another place set position afterwards.
            go.transform.SetParent(parent, false);
        }
        // With active false the object starts hidden; Panel and the hidden game page rely on this.
        go.SetActive(active);
        return go;
    }

    static T Ui<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Text Txt(string name, Transform parent)
    {
        return Ui<Text>(name, parent);
    }

    /// <summary>
    /// A button with its image; one that the player hears clicks a sound.
    /// </summary>
    static Button Btn(string name, Transform parent, bool sound = true)
    {
        Button button = Ui<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        if (sound)
        {
            // Buttons built with sound false, such as FireBtn, get no BtnClickMusic.
            button.gameObject.AddComponent<BtnClickMusic>();
        }
        return button;
    }

    static GameObject Panel<T>(string name, Transform parent, out T script) where T : Component
    {
        // Panels start hidden. The caller gets the GameObject to open and close and, through
        // script, the component to fill in.
        GameObject panel = Make(name, parent, "Untagged", false);
        script = panel.AddComponent<T>();
        return panel;
    }

    static GameObject[] Stars(Transform parent)
    {
        // The three stars are returned in order Star1 to Star3, the order PassPanelCol and
        // FailPanelCol receive them.
        return new[] { Make("Star1", parent), Make("Star2", parent), Make("Star3", parent) };
    }

    static void BuildGameScene()
    {
        Make("GameCol", null).AddComponent<GameCol>();
        // The MainCamera tag is what lets Camera.main find this camera.
        GameObject camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 3, -8);
        Make("PlayerPos1", null).transform.position = new Vector3(0, 1, -3);
        Make("PlayerPos2", null).transform.position = new Vector3(0, 1, -6);
        Make("ZhuoPoss", null);
        Make("Parent", null);

        Transform canvas = Make("Canvas", null).transform;
        // The game page starts hidden and the menu page shown, so the main menu appears first.
        // LvItemCol swaps them by showing GamePage and hiding MainPanel's parent, which is
        // menuPage.
        Transform gamePage = Make("GamePage", canvas, "Untagged", false).transform;
        Transform menuPage = Make("MenuPage", canvas).transform;

        GamePanel gamePanel = Ui<GamePanel>("GamePanel", gamePage);
        Make("txtNewPlayer", gamePanel.transform);
        gamePanel.pauseBtn = Btn("PauseBtn", gamePanel.transform);
        gamePanel.desBtn = Btn("DesBtn", gamePanel.transform);
        gamePanel.txtLv = Txt("TxtLv", gamePanel.transform);
        gamePanel.txtBullet = Txt("TxtBullet", gamePanel.transform);
        gamePanel.txtDoubleBullet = Txt("TxtDoubleBullet", gamePanel.transform);
        // FireBtn is kept in a local and only wired in BuildPlayer; it is built without a click
        // sound.
        Button fireBtn = Btn("FireBtn", gamePanel.transform, false);

        TopLineCol topLine = Ui<TopLineCol>("TopLine", gamePanel.transform);
        topLine.progressLine = Ui<Image>("ProgressLine", topLine.transform);
        topLine.star1 = Ui<Image>("Star1", topLine.transform).gameObject;
        topLine.star2 = Ui<Image>("Star2", topLine.transform).gameObject;
        topLine.star3 = Ui<Image>("Star3", topLine.transform).gameObject;
        topLine.txtCurrentScore = Txt("TxtCurrentScore", topLine.transform);
        topLine.txtScore1 = Txt("TxtScore1", topLine.transform);
        topLine.txtScore2 = Txt("TxtScore2", topLine.transform);
        topLine.txtScore3 = Txt("TxtScore3", topLine.transform);

        GameObject pausePanel = Panel("PausePanel", gamePage, out PausePanel pause);
        gamePanel.pausePanel = pausePanel;
        pause.backGameBtn = Btn("BackGameBtn", pausePanel.transform);
        pause.backMainBtn = Btn("BackMainBtn", pausePanel.transform);
        pause.repalyBtn = Btn("RepalyBtn", pausePanel.transform);
        // PausePanel and the pass and fail panels below all get the same menuPage object as
        // MainPage.
        pause.MainPage = menuPage.gameObject;

        GameObject pingLunPanel = Panel("PingLunPanel", gamePage, out PingLunPanelCol pingLun);
        pingLun.closeBtn = Btn("CloseBtn", pingLunPanel.transform);
        pingLun.qianWangBtn = Btn("QianWangBtn", pingLunPanel.transform);

        GameObject passPanel = Panel("PassPanel", gamePage, out PassPanelCol pass);
        pass.Stars = Stars(passPanel.transform);
        pass.txtLv = Txt("TxtLv", passPanel.transform);
        pass.txtScore = Txt("TxtScore", passPanel.transform);
        pass.txtScore2 = Txt("TxtScore2", passPanel.transform);
        pass.backBtn = Btn("BackBtn", passPanel.transform);
        pass.nextBtn = Btn("NextBtn", passPanel.transform);
        // Only the pass panel's NextBtn carries a Delay; the fail panel's does not.
        pass.nextBtn.gameObject.AddComponent<Delay>();
        pass.MainPage = menuPage.gameObject;
        pass.pingLunPanel = pingLunPanel;

        GameObject failPanel = Panel("FailPanel", gamePage, out FailPanelCol fail);
        fail.Stars = Stars(failPanel.transform);
        fail.txtLv = Txt("TxtLv", failPanel.transform);
        fail.txtScore = Txt("TxtScore", failPanel.transform);
        fail.txtScore2 = Txt("TxtScore2", failPanel.transform);
        fail.backBtn = Btn("BackBtn", failPanel.transform);
        fail.nextBtn = Btn("NextBtn", failPanel.transform);
        fail.MainPage = menuPage.gameObject;

        GameObject revivePanel = Panel("RevivePanel", gamePage, out RevivePanelCol revive);
        revive.backMainBtn = Btn("BackMainBtn", revivePanel.transform);
        revive.voideReviveBtn = Btn("VoideReviveBtn", revivePanel.transform);
        revive.txtJiShi = Txt("TxtJiShi", revivePanel.transform);
        revive.txtJiShi2 = Txt("TxtJiShi2", revivePanel.transform);
        // RevivePanel gets the fail panel built just above, so the fail panel must be created
        // first.
        revive.failPanel = failPanel;

        GameObject jiShiObj = Panel("JiShi", gamePage, out JiShi jiShi);
        jiShi.txtJiShi = Txt("TxtJiShi", jiShiObj.transform);
        jiShi.revivePanel = revivePanel;
        jiShi.failPanel = failPanel;
        // JiShi and JiShiImg share one object and receive the same revive and fail panels.
        JiShiImg jiShiImg = jiShiObj.AddComponent<JiShiImg>();
        jiShiImg.revivePanel = revivePanel;
        jiShiImg.failPanel = failPanel;

        GameObject textPass = Make("TextPass", gamePage, "Untagged", false);
        textPass.AddComponent<Text>();
        // The Text is added before TextPassCol, on an object that starts hidden.
        textPass.AddComponent<TextPassCol>();
        GameObject textAddBullet = Make("TextAddBullet", gamePage, "Untagged", false);
        textAddBullet.AddComponent<Text>();
        TextAddBulletCol addBullet = textAddBullet.AddComponent<TextAddBulletCol>();
        // StarPos and EndPos are plain children of the game page, shown even while the text is
        // hidden.
        addBullet.starPos = Make("StarPos", gamePage).transform;
        addBullet.endPos = Make("EndPos", gamePage).transform;

        GameObject gameOver = Panel("GameOverPanel", gamePage, out GameOverPanel over);
        over.BackBtn = Btn("BackBtn", gameOver.transform);

        BuildMenu(menuPage, gamePage.gameObject);
        // BuildPlayer runs last because it needs the pass, fail, revive and JiShi panels and
        // FireBtn made above.
        BuildPlayer(textPass, textAddBullet, passPanel, failPanel, revivePanel, jiShiObj, fireBtn);
    }

    static void BuildPlayer(GameObject textPass, GameObject textAddBullet, GameObject passPanel, GameObject failPanel, GameObject revivePanel, GameObject jiShiObj, Button fireBtn)
    {
        GameObject player = Make("Player", null);
        GunCol gun = player.AddComponent<GunCol>();
        Make("PaoTai", player.transform).AddComponent<Animator>();
        // The gun's FireTX starts hidden, unlike the one on each bullet.
        Make("FireTX", player.transform, "Untagged", false).AddComponent<FireTxcOL>();
        GameObject paoguan = Make("PaoGuan", player.transform);
        paoguan.AddComponent<Renderer>();
        GameObject body = Make("PaoBody", player.transform);
        body.AddComponent<Renderer>();
        gun.paoguan = paoguan.transform;
        gun.Pos1 = Make("Pos1", paoguan.transform).transform;
        gun.Pos2 = Make("Pos2", paoguan.transform).transform;
        gun.Pos1.localPosition = new Vector3(-0.3f, 0, 1);
        // The two muzzle points sit 0.3 left and right of the barrel and one unit ahead, in the
        // barrel's local space.
        gun.Pos2.localPosition = new Vector3(0.3f, 0, 1);
        gun.gunSkinObjs = new[] { paoguan, body };
        // ConvertAll keeps gunFile order, so GunMaterials[i] belongs to gunFile[i], the same order
        // GunSkinDic and the unlock tables use.
        gun.GunMaterials = Array.ConvertAll(GameData.gunFile, f => Resources.Load<Material>("GunMaterial/" + f));
        gun.texture = Resources.Load<Texture2D>("Textures/paoguan_ad");
        gun.textPass = textPass;
        gun.textAddBullet = textAddBullet;
        gun.passPanel = passPanel;
        gun.failPanel = failPanel;
        gun.revivePanel = revivePanel;
        gun.jishiImg = jiShiObj;
        gun.G = 9.8f;
        // A tap anywhere on the game page aims at the pointer and fires.
        fireBtn.onClick.AddListener(gun.ShootDirection);
        // UnityEvent listeners run in the order they are added, so ShootDirection aims before Fire
        // shoots.
        fireBtn.onClick.AddListener(gun.Fire);
    }

    static void BuildMenu(Transform menuPage, GameObject gamePage)
    {
        MainPanel main = Ui<MainPanel>("MainPanel", menuPage);
        main.GamePage = gamePage;
        main.levelBtn = Btn("LevelBtn", main.transform);
        main.setBtn = Btn("SetBtn", main.transform);
        main.rankBtn = Btn("RankBtn", main.transform);
        main.skinBtn = Btn("SkinBtn", main.transform);
        main.txtScore = Txt("TxtScore", main.transform);
        main.promoButton_1 = Btn("PromoButton_1", main.transform);
        main.promoButton_2 = Btn("PromoButton_2", main.transform);

        // The LevelPanel component is discarded into _ and not kept. MainPanel gets the panel
        // object, which also carries LvPageCol.
        main.levelPanel = Panel("LevelPanel", menuPage, out LevelPanel _);
        main.levelPanel.AddComponent<LvPageCol>();
        Transform grid = Make("Panel_Grid", Make("Viewport", Make("Panel_Scroll", main.levelPanel.transform).transform).transform).transform;
        grid.gameObject.AddComponent<InfinityGridLayoutGroup>();
        // Only one LvItem cell is built. InfinityGridLayoutGroup copies child 0 until there are as
        // many cells as its amount, so this cell is the template.
        Transform cell = Btn("LvItem", grid).transform;
        cell.gameObject.AddComponent<LvItemCol>();
        Make("Bg", cell);
        Transform info = Make("Info", cell).transform;
        // StarGroup holds Star1 to Star3 via Stars; the returned array is not kept.
        Stars(Make("StarGroup", info).transform);
        Txt("TxtLv", info);
        Txt("TxtLv2", info);
        Make("Lock", cell);
        Make("ScenceMark", cell);

        main.setPanel = Panel("SetPanel", menuPage, out SetPanel set);
        set.CloseBtn = Btn("CloseBtn", set.transform);
        set.headImg = Ui<Image>("HeadImg", set.transform);
        set.manBtn = Btn("ManBtn", set.transform);
        set.womanBtn = Btn("WomanBtn", set.transform);
        set.manBtn.transform.position = new Vector3(-100, 0, 0);
        // These are world positions, 100 units either side of the origin.
        set.womanBtn.transform.position = new Vector3(100, 0, 0);
        set.sexImg = Make("SexImg", set.transform).transform;
        set.nameField = Ui<InputField>("NameField", set.transform);
        set.yinYueSld = Ui<Slider>("YinYueSld", set.transform);
        set.yinXiaoSld = Ui<Slider>("YinXiaoSld", set.transform);
        set.txtMan = Txt("TxtMan", set.transform);
        set.txtWoman = Txt("TxtWoman", set.transform);

        main.rankPanel = Panel("RankPanel", menuPage, out RankPanel rank);
        rank.CloseBtn = Btn("CloseBtn", rank.transform);
        rank.grids = Make("Grids", rank.transform).transform;
        rank.grids.gameObject.AddComponent<InfinityGridLayoutGroupRank>();
        // One RankItem row serves as the template that InfinityGridLayoutGroupRank copies, as the
        // grid base class does with child 0.
        Transform row = Make("RankItem", rank.grids).transform;
        Ui<Image>("Medal", row);
        Txt("TxtRank", Make("RankNum", row).transform);
        Txt("TxtName", row);
        Make("Head", row);
        Txt("TxtScore", row);
        rank.txtMyName = Txt("TxtMyName", rank.transform);
        rank.txtMyRank = Txt("TxtMyRank", rank.transform);
        rank.txtMyScore = Txt("TxtMyScore", rank.transform);

        main.skinPanel = Panel("SkinPanel", menuPage, out SkinPanel skin);
        skin.Grids = Make("Grids", skin.transform).transform;
        // The unlock tip is nested inside the skin panel and starts hidden like any Panel.
        GameObject tipObj = Panel("SkinTipPanel", skin.transform, out SkinTipPanel tip);
        tip.skinImg = Ui<Image>("SkinImg", tipObj.transform);
        tip.txtInfo = Txt("TxtInfo", tipObj.transform);
        tip.txtTiaoJian = Txt("TxtTiaoJian", tipObj.transform);
        tip.closeBtn = Btn("CloseBtn", tipObj.transform);
        skin.CloseBtn = Btn("CloseBtn", skin.transform);
        skin.paoSkinBtn = Btn("PaoSkinBtn", skin.transform);
        skin.scenceSkinBtn = Btn("ScenceSkinBtn", skin.transform);
        skin.SkinItem = Host.RegisterPrefab("Prefabs/UI/SkinItem", () =>
        {
            Button item = Btn("SkinItem", null);
            item.gameObject.AddComponent<SkinItemCol>();
            // Children are added in this list's order, and the GetChild calls below depend on it.
            foreach (string part in new[] { "Bg", "Frame", "Icon", "Lock", "Selected", "Light", "Shadow", "NameBg", "TxtName" })
            {
                Make(part, item.transform);
            }
            // Index 2 is "Icon", 3 is "Lock" and 8 is "TxtName". Reordering the list would put
            // these components on the wrong children.
            item.transform.GetChild(2).gameObject.AddComponent<Image>();
            item.transform.GetChild(3).gameObject.AddComponent<Image>();
            item.transform.GetChild(8).gameObject.AddComponent<Text>();
            return item.gameObject;
        });
    }

    /// <summary>
    /// What the main menu shows, in a line: the total stars and which panels are open.
    /// </summary>
    public static string DescribeMenu()
    {
        MainPanel main = UnityEngine.Object.FindObjectOfType<MainPanel>();
        // Before the game scene is built there is no MainPanel, and the method returns this text.
        if (main == null)
        {
            return "no main menu";
        }
        string open = "";
        // GamePage is checked alongside the menu panels, so an open game page also shows up.
        foreach (GameObject panel in new[] { main.levelPanel, main.setPanel, main.rankPanel, main.skinPanel, main.GamePage })
        {
            // activeSelf reads only the panel's own flag. A panel left on under a hidden menuPage
            // still counts as open.
            open += panel.activeSelf ? " " + panel.name : "";
        }
        // With the level panel open and a score text of "12", the result reads "12 | open:
        // LevelPanel | SDK ready: " plus the flag; with nothing open it reads "open: main menu
        // only".
        return main.txtScore.text + " | open:" + (open == "" ? " main menu only" : open) + " | SDK ready: " + SdkHost.Initialised;
    }
}
