/*
 * Plays combat situations through the same text actions the program reads, then checks the game's
 * static state, PlayerPrefs and scene objects. Each test starts with Play.FirstLaunch, sets a few
 * PlayerPrefs, then builds an arena of enemies with Play.Arena. Expected numbers follow the prefab
 * values set in Scenes, such as Redcan's 160 hp. Waits are game time, so the outcome depends on
 * how many seconds each "wait" runs and not on real time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
    /// <summary>
    /// Projects the object's world position to screen coordinates through the main camera, then
    /// taps there.
    /// </summary>
    private static void Tap(GameObject at)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(at.transform.position);
        Play.Act($"tap {screen.x} {screen.y}");
    }

    /// <summary>
    /// Takes the difference in x and y only, so distances are measured in the plane.
    /// </summary>
    private static Vector3 Off(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, 0);

    [Fact]
    public void ATapLocksAnEnemyAndATapOnTheFloorKeepsTheLock()
    {
        Play.FirstLaunch();
        // With auto lock off, only a tap can lock an enemy.
        PlayerPrefs.SetInt("settingAutoLock", 0);
        GameObject[] enemies = Play.Arena(true, (2, 3, 0), (1, -2, 3));
        Assert.True(MarkerShow.markerActor == null);

        Tap(enemies[1]);
        Assert.Same(enemies[1], MarkerShow.markerActor);
        Vector3 marker = MarkerShow.markerSelf.transform.position, enemy = enemies[1].transform.position;
        // The marker sits 0.6 below the enemy's centre.
        Assert.Equal((enemy.x, enemy.y - 0.6f), (marker.x, marker.y));
        Vector3 weapon = Play.Find<WeaponControl>("Weapon").transform.right;
        // The weapon's right must match the normalized hero-minus-enemy direction to within 1e-4.
        Assert.True(Vector3.Distance(weapon, Off(Play.Hero.transform.position, enemy).normalized) < 1e-4f);

        // A tap on the floor keeps the lock. Quick aim then moves it to enemies[0], and exactly
        // one marker clone is left.
        Play.Act("tap 700 200");
        Assert.Same(enemies[1], MarkerShow.markerActor);
        Play.Act("press OnQuickAim");
        Assert.Same(enemies[0], MarkerShow.markerActor);
        Assert.Single(Engine.SceneObjects, o => o.name == "LockMarker(Clone)");
    }

    [Fact]
    public void AutoLockLocksTheNearestEnemyWithoutATapAndQuickAimWithNoEnemyIsReported()
    {
        Play.FirstLaunch();
        GameObject[] enemies = Play.Arena(true, (2, 4, 0), (1, 0, -3));
        Assert.Same(enemies[1], MarkerShow.markerActor);

        // Destroy takes effect at the end of a frame, and the press that follows runs frames.
        // Quick aim with no enemies left is reported in the output rather than thrown, and a shot
        // still fires one bullet.
        Object.Destroy(enemies[0]);
        Object.Destroy(enemies[1]);
        string output = Play.Output(() => Play.Act("press OnQuickAim"));
        Assert.Contains("exception in GameMaster.OnQuickAim: IndexOutOfRangeException", output);
        Play.Act("press OnShoot");
        Assert.Equal(1, Play.Count("HeroBullet(Clone)"));
    }

    [Fact]
    public void AShotHitsTheLockedEnemyAndASecondPressWithinAQuarterSecondFiresNothing()
    {
        Play.FirstLaunch();
        GameObject redcan = Play.Arena(true, (2, 3, 0))[0];
        // Each press runs only two frames, so the second comes well within a quarter second and
        // adds no bullet.
        Play.Act("press OnShoot");
        Play.Act("press OnShoot");
        Assert.Equal(1, Play.Count("HeroBullet(Clone)"));

        Play.Act("wait 0.5");
        // A hero bullet takes 46 from Redcan's 160, and the damage appears as red text reading
        // -46.
        Assert.Equal(160 - 46, redcan.GetComponent<HPControl>().hp);
        Assert.Contains(Engine.SceneObjects, o => o.GetComponent<Text>()?.text == "<color=#ff0000>-46</color>");
        Play.Act("press OnShoot");
        // The count is still 1 because the first bullet was removed on hitting and the third press
        // fired a new one.
        Assert.Equal(1, Play.Count("HeroBullet(Clone)"));
    }

    [Fact]
    public void TheExplodeBallAbsorbsEnemyBulletsAndSplitsItsPowerAmongNearEnemies()
    {
        Play.FirstLaunch();
        GameObject[] enemies = Play.Arena(true, (2, 3, 0), (2, 3, 2), (2, -7, 0));
        Button button = Play.Find<Button>("ExplodeBallButton");
        Play.Act("press OnShootExplodeBall");
        Assert.False(button.interactable);
        GameObject ball = GameObject.Find("ExplodeBall(Clone)");
        // An enemy bullet of power 30 is placed 2 to the right of the centre, in the ball's path.
        Play.EnemyBullet(Play.Centre + new Vector3(2, 0, 0), 30);

        Play.Act("wait 1");
        Assert.True(ball.transform.position.x > Play.Centre.x + 1.2f);
        Play.Act("press OnShootExplodeBall");
        Assert.Equal(1, Play.Count("ExplodeBall(Clone)"));
        Play.Act("wait 7");
        Assert.True(ball == null);
        // The two enemies placed near each other end at 120, and the third keeps its full 160.
        Assert.Equal(new[] { 120f, 120f, 160f }, enemies.Select(e => e.GetComponent<HPControl>().hp));

        // The button returns within about 20 seconds of game time after the first press.
        Play.Act("wait 12");
        Assert.True(button.interactable);
    }

    [Fact]
    public void ABurstShakesTheCameraOffTheHeroAndBack()
    {
        Play.FirstLaunch();
        Play.Arena(true, (2, 3, 0));
        Play.Hero.transform.position = new Vector3(18.3f, 10, 0);
        Play.Act("wait 2");
        float farthest = 0;
        Play.Act("press OnShootExplodeBall");
        // Each frame the hero-to-camera distance in the plane is measured. The largest must pass
        // 0.5 during the burst, and after a second the camera is back within 0.01.
        for (int i = 0; i < 30; i++)
        {
            Engine.Frame();
            farthest = System.Math.Max(farthest, Off(Camera.main.transform.position, Play.Hero.transform.position).magnitude);
        }
        Assert.True(farthest > 0.5f);
        Play.Act("wait 1");
        Assert.True(Off(Camera.main.transform.position, Play.Hero.transform.position).magnitude < 0.01f);
    }

    [Fact]
    public void EnemiesAttackTheHeroAndEnemyBulletsHurtBoxesButTheHerosDoNot()
    {
        // Each enemy kind alone, placed 1 from the centre, must hurt the hero within 3 seconds.
        foreach (int kind in new[] { 0, 1, 2 })
        {
            Play.FirstLaunch();
            Play.Arena(false, (kind, 1, 0));
            Play.Act("wait 3");
            Assert.True(Play.HeroHP.hp < Play.HeroHP.maxHP, "kind " + kind);
        }

        PlayerPrefs.SetInt("settingAutoLock", 0);
        Play.Arena(true, (2, 0, 8));
        GameObject box = Object.Instantiate(Play.Master.mapObjsGO[0], Play.Centre + new Vector3(-2, 0, 0), Quaternion.identity);
        Play.Act("wait 0.1");
        Play.Act("press OnShoot");
        Play.Act("wait 1");
        // The hero's own shot leaves the box at full hp and is gone within a second. The enemy
        // bullet then takes exactly 30.
        Assert.Equal(box.GetComponent<HPControl>().maxHP, box.GetComponent<HPControl>().hp);
        Assert.Equal(0, Play.Count("HeroBullet(Clone)"));
        Play.EnemyBullet(box.transform.position, 30);
        Play.Act("wait 0.1");
        Assert.Equal(box.GetComponent<HPControl>().maxHP - 30, box.GetComponent<HPControl>().hp);
    }

    [Fact]
    public void ANewLeafHeadsForTheHero()
    {
        Play.FirstLaunch();
        Play.Arena(true, (2, 5, 5));
        Play.Hero.transform.position = new Vector3(14, 14, 0);
        GameObject leaf = Object.Instantiate(Play.Master.enemiesGO[0], new Vector3(6, 6, 0), Quaternion.identity);
        Play.Act("wait 1");
        // The hero is 8√2 ≈ 11.3 from the leaf at the start. After one second the leaf must be 3.5
        // to 3.9 closer.
        Assert.InRange(Vector3.Distance(leaf.transform.position, Play.Hero.transform.position), 11.3f - 3.9f, 11.3f - 3.5f);
    }

    [Fact]
    public void AnEnemysDeathSavesExpAndCoinsCountsTheKillAndClearsTheLock()
    {
        Play.FirstLaunch();
        PlayerPrefs.SetInt("plyLv", 2);
        GameObject[] enemies = Play.Arena(true, (2, 3, 0), (2, 0, 6));
        enemies[0].GetComponent<HPControl>().hp = 1;
        Assert.Same(enemies[0], MarkerShow.markerActor);
        // Auto lock is turned off only after the first enemy is locked, so nothing locks the
        // surviving enemy after the kill.
        PlayerPrefs.SetInt("settingAutoLock", 0);

        Play.Act("press OnShoot");
        Play.Act("wait 0.5");
        Assert.True(enemies[0] == null);
        // With plyLv at 2, the kill must give 12 to 24 exp and 0 to 2 coins, and leave one enemy
        // of the two.
        Assert.InRange(PlayerPrefs.GetInt("plyExp"), 12, 24);
        Assert.InRange(PlayerPrefs.GetInt("plyCoins"), 0, 2);
        Assert.Equal((1, 1), (GameMaster.killedEnemiesNum, GameMaster.nowEnemyNum));
        Assert.True(MarkerShow.markerActor == null && MarkerShow.markerSelf == null);
    }

    [Fact]
    public void DropsRaiseAttackAndSpeedOrPastTheirCapsGiveExp()
    {
        Play.FirstLaunch();
        Play.Arena(true, (2, 0, 6));
        GameObject[] drops = Play.Master.mapObjsGO;
        // With roundsNum at 1, the attack drop raises attack from 46 by 2 to 9 and gives no exp.
        // With roundsNum at 0 it leaves attack unchanged and gives 16 to 32 exp instead.
        GameMaster.roundsNum = 1;
        Object.Instantiate(drops[1], Play.Hero.transform.position, Quaternion.identity);
        Play.Act("wait 0.1");
        Assert.InRange(GreenheadShoot.bulletAttack, 46 + 2, 46 + 9);
        Assert.Equal(0, PlayerPrefs.GetInt("plyExp"));

        GameMaster.roundsNum = 0;
        float attack = GreenheadShoot.bulletAttack;
        Object.Instantiate(drops[1], Play.Hero.transform.position, Quaternion.identity);
        Play.Act("wait 0.1");
        Assert.Equal(attack, GreenheadShoot.bulletAttack);
        Assert.InRange(PlayerPrefs.GetInt("plyExp"), 16, 32);

        PlayerPrefs.SetInt("plyExp", 0);
        // At 2.9, speed grows by 5 to 10 percent. At 4.7 it stays put and 12 to 24 exp is given
        // instead.
        MoveControl.moveSpeed = 2.9f;
        Object.Instantiate(drops[2], Play.Hero.transform.position, Quaternion.identity);
        Play.Act("wait 0.1");
        Assert.InRange(MoveControl.moveSpeed, 2.9f * 1.05f - 1e-4f, 2.9f * 1.10f + 1e-4f);
        MoveControl.moveSpeed = 4.7f;
        Object.Instantiate(drops[2], Play.Hero.transform.position, Quaternion.identity);
        Play.Act("wait 0.1");
        Assert.Equal(4.7f, MoveControl.moveSpeed);
        Assert.InRange(PlayerPrefs.GetInt("plyExp"), 12, 24);
    }

    [Fact]
    public void WithSoundMutedShotsAndBurstsPlayNoSound()
    {
        Play.FirstLaunch();
        Play.Arena(true, (2, 3, 0));
        string heard = Play.Output(() => { Play.Act("press OnShoot"); Play.Act("press OnShootExplodeBall"); Play.Act("wait 9"); });
        Assert.Contains("sound: HeroBullet-shot", heard);
        Assert.Contains("sound: explode", heard);

        Play.FirstLaunch();
        // With settingSfxMuted at 1, the same shots and burst print no sound line at all.
        PlayerPrefs.SetInt("settingSfxMuted", 1);
        Play.Arena(true, (2, 3, 0));
        heard = Play.Output(() => { Play.Act("press OnShoot"); Play.Act("press OnShootExplodeBall"); Play.Act("wait 9"); });
        Assert.DoesNotContain("sound:", heard);
    }
}
