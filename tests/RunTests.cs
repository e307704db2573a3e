/*
 * Plays runs in the game scene through the Play harness. It checks map building, joystick
 * movement, levelling, the HUD, wave progression, map growth, healing, pausing and the lose
 * screen. Most tests start from Play.FirstLaunch and then either press StartGame or set up enemies
 * with Play.Arena. They advance simulated time with wait commands and read GameMaster statics,
 * PlayerPrefs, tagged objects and UI components. Static fields such as roundsNum, bulletAttack and
 * moveSpeed outlive a scene, so several tests set them directly to reach a state quickly and check
 * that a restart resets them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests
{
    /// <summary>
    /// True when both coordinates lie in the inclusive square from..to. It is used to keep
    /// obstacles off the border rows and the hero inside the walls.
    /// </summary>
    private static bool Inner(Vector3 p, int from, int to) => p.x >= from && p.x <= to && p.y >= from && p.y <= to;

    [Fact]
    public void StartGameBuildsTheMapTheHeroAndThreeEnemies()
    {
        Play.FirstLaunch();
        Play.Act("press StartGame");
        GameMaster master = Play.Master;

        Vector3[] walls = GameObject.FindGameObjectsWithTag("Walls").Select(w => w.transform.position).ToArray();
        // A 20 by 20 map has 4 * 20 - 4 = 76 border tiles, which matches the wall check below, and
        // 20 * 20 = 400 floor tiles.
        Assert.Equal(76, walls.Length);
        Assert.All(walls, w => Assert.True(w.x == 0 || w.y == 0 || w.x == 19 || w.y == 19));
        Assert.Equal(400, Play.Count("Floor(Clone)"));
        // Obstacles are cloned objects with a 2D collider that are neither walls nor enemies. They
        // must lie within 2..17, one tile clear of the walls' inner edge, and the hero may not
        // spawn on one.
        Vector3[] obstacles = Engine.SceneObjects.Where(o => o.name.EndsWith("(Clone)") && o.GetComponent<Collider2D>() != null && o.tag != "Walls" && o.tag != "Enemy")
            .Select(o => o.transform.position).ToArray();
        Assert.NotEmpty(obstacles);
        Assert.All(obstacles, o => Assert.True(Inner(o, 2, 17)));
        Assert.True(Inner(Play.Hero.transform.position, 1, 18) && !obstacles.Contains(Play.Hero.transform.position));

        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(3, enemies.Length);
        foreach (GameObject enemy in enemies)
        {
            // Each enemy is matched to its prefab by the "(Clone)" suffix, so its starting hp and
            // attack can be compared with the per-kind tables on GameMaster.
            int kind = Array.FindIndex(master.enemiesGO, e => enemy.name == e.name + "(Clone)");
            Assert.Equal(master.enemyMaxHP[kind], enemy.GetComponent<HPControl>().hp);
            Assert.Equal(master.enemyAtk[kind], enemy.GetComponent<EnemyAttackPublic>().attackNum);
        }
    }

    [Fact]
    public void TheJoystickMovesTheHeroTowardTheDragAndTheReleaseStopsIt()
    {
        Play.FirstLaunch();
        Play.Arena(true, (2, -6, 6));

        // A 100-pixel rightward drag over one second moves the hero about 2.6 to 3.0 units right
        // with no vertical drift and flips localScale.x to -1. Releasing hides the joystick and
        // clears isClicked.
        Play.Act("drag 300 300 400 300 1");
        Vector3 moved = Play.Hero.transform.position - Play.Centre;
        Assert.InRange(moved.x, 2.6f, 3.0f);
        Assert.InRange(moved.y, -0.01f, 0.01f);
        Assert.Equal(-1, Play.Hero.transform.localScale.x);
        Assert.False(Play.Find<JoystickMovement>("Joystick").gameObject.activeSelf);
        Assert.False(JoystickMovement.isClicked);

        Vector3 stopped = Play.Hero.transform.position;
        // After release the hero stays put for 2 seconds, and the camera is centred on it within
        // 0.01.
        Play.Act("wait 2");
        Assert.Equal(stopped, Play.Hero.transform.position);
        Vector3 cam = Camera.main.transform.position;
        Assert.InRange(cam.x - stopped.x, -0.01f, 0.01f);
        Assert.InRange(cam.y - stopped.y, -0.01f, 0.01f);

        // A downward drag of half a second must still move the hero more than one unit down.
        Play.Act("drag 400 400 400 300 0.5");
        Assert.True(Play.Hero.transform.position.y < stopped.y - 1);
    }

    [Fact]
    public void TwoRunsInARowStartWithTheSameAttackAndSpeed()
    {
        Play.FirstLaunch();
        Play.Act("press StartGame");
        Assert.Equal(46f, GreenheadShoot.bulletAttack);
        // Placing mapObjsGO[2] on the hero raises moveSpeed above its 2.9 start. These are
        // statics, so the restart must put both back to 46 and 2.9.
        UnityEngine.Object.Instantiate(Play.Master.mapObjsGO[2], Play.Hero.transform.position, Quaternion.identity);
        Play.Act("wait 0.1");
        Assert.True(MoveControl.moveSpeed > 2.9f);
        Play.Act("press OnRestartRound");
        Assert.Equal((46f, 2.9f), (GreenheadShoot.bulletAttack, MoveControl.moveSpeed));
    }

    [Fact]
    public void EnoughExpRaisesTheLevelAndTheHerosMaxHP()
    {
        Play.FirstLaunch();
        Play.Arena(true, (2, 5, 0));
        float maxHP = Play.HeroHP.maxHP;

        // 914 Exp is one short of 915 and keeps level 1. 1808 passes both 915 and 1808, so the
        // level jumps to 3 in one update and max HP gains 140 across the two levels.
        PlayerPrefs.SetInt("plyExp", 914);
        Play.Act("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("plyLv"));
        PlayerPrefs.SetInt("plyExp", 1808);
        Play.Act("wait 0.1");
        Assert.Equal(3, PlayerPrefs.GetInt("plyLv"));
        Assert.Equal(maxHP + 140, Play.HeroHP.maxHP);
    }

    [Fact]
    public void TheHudShowsHpLevelExpTowardTheNextLevelWaveAndCoins()
    {
        Play.FirstLaunch();
        Play.Arena(true, (2, 5, 0));
        Play.HeroHP.hp = 82;
        PlayerPrefs.SetInt("plyExp", 183);
        PlayerPrefs.SetInt("plyCoins", 5);
        Play.Act("wait 0.1");
        // 82 of 328 HP fills the bar to 82 / 328 = 0.25, and 183 of 915 Exp fills it to 0.2.
        Assert.Equal("82/328", Play.Find<Text>("HPText").text);
        Assert.Equal(0.25f, Play.Find<Image>("HPBar").fillAmount);
        Assert.Equal("Lv.1 183/915", Play.Find<Text>("ExpText").text);
        Assert.Equal(0.2f, Play.Find<Image>("ExpBar").fillAmount, 4);
        Assert.Equal("第 1 波攻击", Play.Find<Text>("RoundText").text);
        Assert.Equal("5", Play.Find<Text>("CoinsText").text);

        PlayerPrefs.SetInt("plyLv", 2);
        // 915 + 446 = 1361 Exp is about halfway through the 893 between the level 2 and level 3
        // thresholds. The bar shows progress past 915, 446 / 893 ≈ 0.4994, which rounds to 0.5 at
        // two places.
        PlayerPrefs.SetInt("plyExp", 915 + 893 / 2);
        Play.Act("wait 0.1");
        Assert.Equal("Lv.2 1361/1808", Play.Find<Text>("ExpText").text);
        Assert.Equal(0.5f, Play.Find<Image>("ExpBar").fillAmount, 2);
    }

    [Fact]
    public void AClearedWaveAnnouncesTheNextThatSpawnsStrongerWhileTheHeroIsHealedAndInvulnerable()
    {
        Play.FirstLaunch();
        GameObject[] last = Play.Arena(true, (0, 5, 0));
        GameMaster master = Play.Master;
        float[] hp = master.enemiesGO.Select(e => e.GetComponent<HPControl>().maxHP).ToArray();
        float[] atk = master.enemiesGO.Select(e => e.GetComponent<EnemyAttackPublic>().attackNum).ToArray();
        Play.HeroHP.hp = Play.HeroHP.maxHP - 10;

        // Zeroing the last enemy's hp clears the wave. roundsNum becomes 1, the next-wave banner
        // appears, the hero heals 5 from maxHP - 10 and becomes invulnerable.
        last[0].GetComponent<HPControl>().hp = 0;
        Play.Act("wait 0.1");
        Assert.Equal(1, GameMaster.roundsNum);
        Assert.Contains(Engine.SceneObjects, o => o.GetComponent<Text>()?.text == "<color=#ff3506>下一波攻击</color>");
        Assert.Equal(Play.HeroHP.maxHP - 5, Play.HeroHP.hp);
        Assert.False(Play.HeroHP.isAttackable);
        Assert.True(Play.Find<Image>("InvulnerableIcon").gameObject.activeSelf);
        for (int i = 0; i < hp.Length; i++)
        {
            // Every prefab is strengthened in place: max HP by 5% to 8% and attack by 8% to 17%,
            // with the bounds floored to whole numbers.
            Assert.InRange(master.enemiesGO[i].GetComponent<HPControl>().maxHP, (int)(hp[i] * 1.05f), (int)(hp[i] * 1.08f));
            Assert.InRange(master.enemiesGO[i].GetComponent<EnemyAttackPublic>().attackNum, (int)(atk[i] * 1.08f), (int)(atk[i] * 1.17f));
        }

        // A 50-point bullet during invulnerability must not lower hp, which is back to full by 3.5
        // seconds.
        Play.EnemyBullet(Play.Hero.transform.position, 50);
        Play.Act("wait 3.5");
        Assert.Equal(Play.HeroHP.maxHP, Play.HeroHP.hp);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Play.Act("wait 0.5");
        // The next wave arrives between 3.5 and 4 seconds after the clear, with 3 or 4 enemies at
        // their prefabs' raised max HP, and maxEnemyNum records that count.
        GameObject[] next = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.InRange(next.Length, 3, 4);
        Assert.All(next, e => Assert.Equal(Array.Find(master.enemiesGO, p => e.name == p.name + "(Clone)").GetComponent<HPControl>().maxHP, e.GetComponent<HPControl>().hp));
        Assert.Equal(next.Length, GameMaster.maxEnemyNum);

        // Invulnerability ends within about 10 seconds of the clear.
        Play.Act("wait 6");
        Assert.True(Play.HeroHP.isAttackable);
        Assert.False(Play.Find<Image>("InvulnerableIcon").gameObject.activeSelf);
    }

    [Fact]
    public void EveryFifthWaveTheMapGrowsByTwo()
    {
        Play.FirstLaunch();
        // The map differs between loads, so the scene is reloaded until it holds at least one
        // PhysObjs object to tap.
        do
        {
            Play.Load("Main");
        }
        while (GameObject.FindGameObjectsWithTag("PhysObjs").Length == 0);
        Vector3 rock = Camera.main.WorldToScreenPoint(GameObject.FindGameObjectsWithTag("PhysObjs")[0].transform.position);
        Play.Act($"tap {rock.x} {rock.y}");
        Assert.Equal("PhysObjs", MarkerShow.markerActor.tag);
        GameObject[] obstacles = Engine.SceneObjects.Where(o => o.tag == "Boxes" || o.tag == "PhysObjs" || o.name == "HPLabel(Clone)").ToArray();
        // With roundsNum at 4, clearing every enemy finishes the fifth wave.
        GameMaster.roundsNum = 4;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            enemy.GetComponent<HPControl>().hp = 0;
        }
        Play.Act("wait 0.1");
        // The map grows from 20 to 22 per side: 4 * 22 - 4 = 84 walls and 22 * 22 = 484 floor
        // tiles, with a single Map object left.
        Assert.Equal((22, 22), (Play.Master.mapMaxSizX, Play.Master.mapMaxSizY));
        Assert.Equal(84, GameObject.FindGameObjectsWithTag("Walls").Length);
        Assert.Equal(484, Play.Count("Floor(Clone)"));
        Assert.Single(Engine.SceneObjects, o => o.name == "Map");
        Play.Act("wait 3");
        // Three seconds later the lock marker and every old box, rock and HP label are gone;
        // destroyed Unity objects compare equal to null.
        Assert.Equal(0, Play.Count("LockMarker(Clone)"));
        Assert.All(obstacles, o => Assert.True(o == null));
    }

    [Fact]
    public void PassiveHealingStopsAtMaxHP()
    {
        Play.FirstLaunch();
        Play.Arena(true, (2, 5, 0));
        Play.HeroHP.hp = Play.HeroHP.maxHP - 7;
        // Starting 7 below max, about 2 seconds heal 5. The next tick stops at max instead of
        // passing it by 3, and max holds afterwards.
        Play.Act("wait 2.1");
        Assert.Equal(Play.HeroHP.maxHP - 2, Play.HeroHP.hp);
        Play.Act("wait 2");
        Assert.Equal(Play.HeroHP.maxHP, Play.HeroHP.hp);
        Play.Act("wait 4");
        Assert.Equal(Play.HeroHP.maxHP, Play.HeroHP.hp);
    }

    [Fact]
    public void PauseStopsTheEnemiesAndResumeLetsThemGoOn()
    {
        Play.FirstLaunch();
        GameObject[] enemies = Play.Arena(false, (2, 0, 8), (0, -8, -8));
        GameObject redcan = enemies[0], leaf = enemies[1];
        // While paused, the settings toggles are visible, both enemies hold their positions and no
        // new enemy bullets appear.
        Play.Act("press OnPause");
        Vector3 leafHeld = leaf.transform.position;
        Assert.True(Play.Find<Image>("SfxToggle").gameObject.activeInHierarchy);
        Play.Act("wait 3.5");
        Vector3 held = redcan.transform.position;
        int bullets = Play.Count("EnemyBullet(Clone)");
        Play.Act("wait 3");
        Assert.Equal((held, leafHeld), (redcan.transform.position, leaf.transform.position));
        Assert.True(Play.Count("EnemyBullet(Clone)") <= bullets);

        Play.Act("press OnResume");
        Assert.False(Play.Find<Image>("SfxToggle").gameObject.activeInHierarchy);
        Play.Act("wait 3");
        // After resuming, both enemies move again within 3 seconds.
        Assert.NotEqual(held, redcan.transform.position);
        Assert.NotEqual(leafHeld, leaf.transform.position);
    }

    [Fact]
    public void LosingShowsTheRunAndTheRecordThenRestartsOrGoesBackToTheMenu()
    {
        Play.FirstLaunch();
        Play.Arena(true, (2, 5, 0));
        // Two waves beat the seeded best of 0, so the lose text opens with the record line and 2
        // is saved as infoMaxRounds. Levels gained stay 0 because 30 Exp is under 915.
        GameMaster.roundsNum = 2;
        GameMaster.killedEnemiesNum = 4;
        PlayerPrefs.SetInt("plyExp", 30);
        Play.HeroHP.hp = 0;
        Play.Act("wait 0.1");
        Text lose = Play.Find<Text>("LoseText");
        Assert.True(lose.gameObject.activeInHierarchy);
        Assert.Equal("<color=#ff0000>新纪录！目前最多挺过了 2 波攻击！</color>\n你共击杀了 4 个敌人\n你共挺过了 2 波攻击\n你共升级了 0 级  你共获得了 30 点经验值", lose.text);
        Assert.Equal(2, PlayerPrefs.GetInt("infoMaxRounds"));
        Assert.False(GameMaster.enemyCanMove);

        // Restarting hides the lose text, zeroes roundsNum, refills hp and lets enemies move
        // again.
        Play.Act("press OnRestartRound");
        Assert.False(Play.Find<Text>("LoseText").gameObject.activeInHierarchy);
        Assert.Equal((0, Play.HeroHP.maxHP), (GameMaster.roundsNum, Play.HeroHP.hp));
        Assert.True(GameMaster.enemyCanMove);
        GameMaster.roundsNum = 1;
        Play.HeroHP.hp = 0;
        Play.Act("wait 0.1");
        // One wave against a best of 2 shows the encouragement line instead, and the kill count
        // starts again from 0 after the restart.
        Assert.StartsWith("目前最多挺过了 2 波攻击，加油！\n你共击杀了 0 个敌人\n你共挺过了 1 波攻击", Play.Find<Text>("LoseText").text);

        Play.Act("press OnBackToMenu");
        Assert.Equal("StartMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // enemyCanMove is static, so leaving for the menu must set it back to true.
        Assert.True(GameMaster.enemyCanMove);
    }
}
