/*
 * Plays stage content directly: loading a stage and its scene, firing the cannon, box and bullet
 * collisions, and timed effects. Each test starts level 1 (or level 2 after reloading a save),
 * sometimes loads another stage with GameCol.Instance.LoadLV, and uses Host.Collide to fake
 * physics contacts. Results are read from GameData, scene objects found by name or tag, and the
 * sounds, triggers and SDK events the host records.
 */
using System.Linq;
using lygame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void LoadStage_BuildsTheStageWithItsBulletsTablesAndBoxes_AndMovesTheCannonIn()
    {
        PlayLevel(1);
        Assert.Contains("startLevel level_1", SdkHost.Events);
        // The txtNewPlayer hint is shown on level 1 only; the next test expects it hidden on level
        // 2.
        Assert.True(Named("GamePanel").transform.Find("txtNewPlayer").gameObject.activeSelf);
        Assert.Equal(1, Named("Parent").transform.childCount);
        Assert.Equal(3, GameData.bulletNum);
        Assert.True(GunCol.CanFire);
        Transform table = Named("Zhuo_child").transform;
        // On the table, child 0 is hidden and child 2 sits at y 2.1 with a BoxCollider and a
        // wenli_004 material.
        Assert.False(table.GetChild(0).gameObject.activeSelf);
        Assert.Equal(2.1f, table.GetChild(2).position.y, 3);
        Assert.NotNull(table.GetChild(2).GetComponent<BoxCollider>());
        Assert.Equal("wenli_004", table.GetChild(2).GetComponent<Renderer>().material.name);
        Assert.Equal(3, Box("Box1").GetComponent<Rigidbody>().mass);
        // The box material name follows GameData.cubeIndex.
        Assert.Equal("cube" + GameData.cubeIndex, Box("Box1").GetComponent<Renderer>().material.name);
        Host.Run(0.6f);
        // After 0.6 s the Player object has arrived at PlayerPos1.
        Assert.Equal(Named("PlayerPos1").transform.position, Named("Player").transform.position);
    }

    [Fact]
    public void LoadStage_OtherLevelsHaveNoHint_UnlockLevelSwitchesTheScene_LaterStageKeepsTheScore()
    {
        StartGame();
        // defaultScence 1 loads the prefab named scence2, so the scene name is the index plus one.
        Saved.defaultScence = 1;
        Saved.maxPassLv = 2;
        DataManager.GetInstance().SaveByJson();
        // Fresh reloads from the saved JSON, so level 2 starts with maxPassLv 2 and scene index 1.
        Fresh();
        PlayLevel(2);
        Assert.False(Named("GamePanel").transform.Find("txtNewPlayer").gameObject.activeSelf);
        Assert.Equal("wenli_002", Named("Zhuo_child").transform.GetChild(1).GetComponent<Renderer>().material.name);
        Assert.Equal("scence2(Clone)", GameObject.FindGameObjectWithTag("scence").name);
        Host.Step();
        // LoadLV with a big level only swaps in the object named scence1, not a "(Clone)".
        GameCol.Instance.LoadLV(1);
        Assert.Equal("scence1", GameObject.FindGameObjectWithTag("scence").name);
        GameData.currentLvScore = 50;
        Host.Step();
        GameCol.Instance.LoadLV(1, 2);
        // Loading stage 2 turns a score of 50 into 70, so moving to a later stage does not reset
        // the score.
        Assert.Equal(70, GameData.currentLvScore);
        Assert.Equal(8, Box("boli1").GetComponent<Rigidbody>().mass);
    }

    [Fact]
    public void Fire_AimsAtThePointer_ShootsFromPos1WithSoundAndFlash_LastBulletChecksThreeSecondsLater()
    {
        GunCol gun = PlayLevel(1);
        Host.SetPointer(new Vector3(540, 960, 0));
        GameObject bullet = Fire(gun);
        // A pointer at (540, 960) tilts the gun to 345 degrees on x.
        Assert.Equal(new Vector3(345, 0, 0), gun.transform.eulerAngles);
        Assert.Equal(gun.Pos1.position, bullet.transform.position);
        Assert.Equal(500, bullet.GetComponent<Rigidbody>().velocity.magnitude, 2);
        Assert.Equal(2, GameData.bulletNum);
        Assert.True(Heard("fire"));
        Assert.Equal("Fire", Host.Triggers(GunCol.animator).Single());
        // The gun's child 1 is its flash, shown on firing and hidden again by 0.35 s.
        Assert.True(gun.transform.GetChild(1).gameObject.activeSelf);
        Host.Run(0.35f);
        Assert.False(gun.transform.GetChild(1).gameObject.activeSelf);
        Fire(gun);
        Fire(gun);
        Assert.Equal(0, GameData.bulletNum);
        // The check after the last bullet waits 3 s: not active at 2.9 s, active by 3.1 s.
        Host.Run(2.9f);
        Assert.False(gun.jishiImg.activeSelf);
        Host.Run(0.2f);
        Assert.True(gun.jishiImg.activeSelf);
        Fire(gun);
        // Four Fire calls but only 3 counted: the shot with no bullets left adds nothing.
        Assert.Equal(3, GameData.currentLvUseBulletNum);
    }

    [Fact]
    public void Fire_DoubleShotsComeFromBothMuzzles_NothingWhenFiringIsOff()
    {
        GunCol gun = PlayLevel(1);
        GameData.DoubleBulletNum = 1;
        // With one double shot, a single Fire spends one normal bullet (3 to 2) and the double
        // shot (1 to 0), and spawns bullets at Pos1 and Pos2.
        Fire(gun);
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullet");
        Assert.Equal(new[] { gun.Pos1.position, gun.Pos2.position }, bullets.Select(b => b.transform.position));
        Assert.Equal(new[] { 2, 0 }, new[] { GameData.bulletNum, GameData.DoubleBulletNum });
        Fire(gun);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Bullet").Length);
        GunCol.CanFire = false;
        // With CanFire off the call changes nothing, so bulletNum stays at 1.
        Fire(gun);
        Assert.Equal(1, GameData.bulletNum);
    }

    [Fact]
    public void BoxHits_PlaneScoresOnceShrinksAndRemoves_BulletTurnsGravityOn()
    {
        GunCol gun = PlayLevel(1);
        // Waits 6.1 s for the stage to settle before checking that Box1 starts without gravity.
        Host.Run(6.1f);
        GameObject box = Box("Box1"), plane = Named("Plane");
        Assert.False(box.GetComponent<Rigidbody>().useGravity);
        Host.Collide(box, plane);
        // A second contact with the plane adds nothing; the score stays at 10.
        Host.Collide(box, plane);
        Assert.Equal(10, GameData.currentLvScore);
        Host.Collide(Box("Box2"), Fire(gun));
        Assert.True(GunCol.isStartFire);
        Host.Step();
        // A bullet hitting Box2 sets isStartFire, and one step later Box1 has gravity too.
        Assert.True(box.GetComponent<Rigidbody>().useGravity);
        Host.Run(0.7f);
        // Within 0.7 s Box1 has shrunk and been destroyed, leaving one box.
        Assert.True(box == null);
        Assert.Single(Boxes());
    }

    [Fact]
    public void BoxHits_GlassBreaksWithEffect_BombPushesAndBreaksGlassNearby()
    {
        GunCol gun = PlayLevel(1);
        GameCol.Instance.LoadLV(1, 2);
        GameData.currentLvScore = 0;
        Host.Collide(Box("boli1"), Fire(gun));
        Assert.Equal(10, GameData.currentLvScore);
        // Glass scores 10, spawns the boli effect, and is gone a step later.
        Assert.NotNull(Named("boli(Clone)"));
        Host.Step();
        Assert.Single(Boxes());
        GameCol.Instance.LoadLV(1, 4);
        GameData.currentLvScore = 0;
        Host.Step();
        GameObject box = Box("Box1");
        Host.Collide(Box("Box_boom"), Fire(gun));
        // The bomb pushes Box1 and breaks the nearby glass: 20 points in total, and only Box1 is
        // left.
        Assert.True(box.GetComponent<Rigidbody>().velocity.magnitude > 0);
        Assert.Equal(20, GameData.currentLvScore);
        Assert.True(Heard("boom"));
        Host.Step();
        Assert.Equal(new[] { "Box1" }, Boxes().Select(b => b.name));
    }

    [Fact]
    public void BoxHits_JellyTrapsTheBulletAndChecksFourSecondsLater()
    {
        GunCol gun = PlayLevel(1);
        GameCol.Instance.LoadLV(1, 3);
        Host.Step();
        GameObject jelly = Box("Gd1"), bullet = Fire(gun);
        Host.Collide(jelly, bullet);
        Host.Step();
        Assert.Equal("gdTan", Host.Triggers(jelly.transform.GetChild(0).GetComponent<Animator>()).Single());
        // The trapped bullet is parented to the jelly, loses its Rigidbody, and is untagged, so it
        // no longer counts as a Bullet.
        Assert.Equal(jelly.transform, bullet.transform.parent);
        Assert.Null(bullet.GetComponent<Rigidbody>());
        Assert.Equal("Untagged", bullet.tag);
        KnockAllOff();
        // With every box knocked off, the stage is still 1 at 3.9 s and moves to 2 by 4.1 s.
        Host.Run(3.9f);
        Assert.Equal(1, GameData.currentLittleLv);
        Host.Run(0.2f);
        Assert.Equal(2, GameData.currentLittleLv);
    }

    [Fact]
    public void Bullets_TouchSoundOnceOnABox_GoneOneAndAHalfSecondsAfterThePlane()
    {
        GunCol gun = PlayLevel(1);
        GameObject bullet = Fire(gun);
        Host.Collide(bullet, Box("Box1"));
        Host.Collide(bullet, Box("Box2"));
        // Touching two boxes plays the touch sound only once per bullet.
        Assert.Single(Host.Sounds, s => s.clip == "touch");
        Host.Collide(bullet, Named("Plane"));
        // Landing on the plane hides the bullet's child 0 at once; the bullet itself is destroyed
        // between 1.4 s and 1.6 s later.
        Assert.False(bullet.transform.GetChild(0).gameObject.activeSelf);
        Host.Run(1.4f);
        Assert.False(bullet == null);
        Host.Run(0.2f);
        Assert.True(bullet == null);
    }

    [Fact]
    public void TimedEffects_ParticlesRunOnRealTimeEvenWhenPaused()
    {
        GunCol gun = PlayLevel(1);
        GameCol.Instance.LoadLV(1, 2);
        Host.Collide(Box("boli1"), Fire(gun));
        // Time is paused before running the host, yet the glass effect's particles still advance
        // past 0.4 s in 0.5 s.
        Time.timeScale = 0;
        Host.Run(0.5f);
        Assert.True(Find<ParticleSystem>().time > 0.4f);
    }
}
