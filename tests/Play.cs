using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the start's scenes and acts as the user does.</summary>
public static class Play
{
    private static bool registered;

    public static GameMaster Master => GameObject.Find("GameSystem-Main").GetComponent<GameMaster>();
    public static GameObject Hero => GameObject.Find("Greenhead");
    public static HPControl HeroHP => Hero.GetComponent<HPControl>();
    public static Vector3 Centre => new Vector3(10, 10, 0);

    /// <summary>A first launch: an empty save, then the start menu.</summary>
    public static void FirstLaunch()
    {
        PlayerPrefs.DeleteAll();
        Load("StartMenu");
    }

    public static void Load(string scene)
    {
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
        SceneManager.LoadScene(scene);
        Engine.Run(2 * Time.deltaTime);
    }

    public static void Act(string line) => Program.Act(line.Split(' '));

    public static T Find<T>(string name) where T : class => Engine.SceneObjects.First(o => o.name == name).GetComponent<T>();

    public static int Count(string name) => Engine.SceneObjects.Count(o => o.name == name);

    /// <summary>
    /// A run in Main on an open field: obstacles, drops and the first enemies are removed, the
    /// hero stands at the centre and the given enemies (kind, offset from the hero) are spawned.
    /// Quiet enemies neither move nor attack.
    /// </summary>
    public static GameObject[] Arena(bool quiet, params (int kind, float x, float y)[] enemies)
    {
        Load("Main");
        foreach (GameObject go in Engine.SceneObjects.Where(o => new[] { "Enemy", "Boxes", "PhysObjs" }.Contains(o.tag) || o.name.EndsWith("Ball(Clone)")))
        {
            UnityEngine.Object.Destroy(go);
        }
        Hero.transform.position = Centre;
        GameObject[] spawned = enemies.Select(e => UnityEngine.Object.Instantiate(Master.enemiesGO[e.kind], Centre + new Vector3(e.x, e.y, 0), Quaternion.identity)).ToArray();
        foreach (MonoBehaviour b in spawned.SelectMany(e => e.GetComponents<MonoBehaviour>()).Where(b => quiet && (b.GetType().Name.EndsWith("Move") || b.GetType().Name.EndsWith("Shoot"))))
        {
            UnityEngine.Object.Destroy(b);
        }
        GameMaster.nowEnemyNum = spawned.Length;
        Engine.Run(2);
        return spawned;
    }

    /// <summary>A bullet of the enemies' kind, standing still at that point.</summary>
    public static void EnemyBullet(Vector3 at, float attack)
    {
        GameObject prefab = Master.enemiesGO[1].GetComponent<LighterShoot>().createBullet;
        UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<BulletControl>().ShootBullet(0, attack, "Player", "Enemy");
    }

    /// <summary>What the game prints while act runs.</summary>
    public static string Output(Action act)
    {
        TextWriter before = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(before);
        }
        return output.ToString();
    }
}
