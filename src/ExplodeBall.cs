/*
 * Drives a bomb ball that drifts toward the marker actor, soaks up non-player bullets to grow its
 * damage, and then bursts into area damage. Start aims and launches it and arms an eight-second
 * fuse. OnTriggerEnter2D counts absorbed bullets and calls the burst on a wall hit or at the
 * bullet cap. OnHitted plays the effects, splits the stored attack among enemies in range and
 * destroys the ball, and ShootBall lets a caller set its size.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplodeBall : MonoBehaviour
{
    // 常数
    public static int maxTakenBullet = 150;
    /// <summary>
    /// Splash radius: only enemies whose distance from the ball is at most this value share the
    /// damage.
    /// </summary>
    public static float atkDist = 8.0f;

    // 内在变量
    private float localAttack;

    // 程序调用量
    private GameObject gameSysGO;
    private AudioSource audioMgr;
    private GameObject gameMainCam;
    private int localTakenBullet;
    private Vector3 localStartScale;

    // 音效
    public AudioClip hitSfx;

    // 特效
    public GameObject explodeFx;
    private Rigidbody2D rig;

    // Start is called before the first frame update
    private void Start()
    {
        if (MarkerShow.markerActor != null)
        {
            // transform.right ends up pointing from the marker to the ball, and the velocity set
            // below runs along -right at 1.4 units per second, so the ball travels toward the
            // marker.
            Vector2 shootDir = transform.position - MarkerShow.markerActor.transform.position;
            shootDir = shootDir.normalized;
            transform.right = shootDir;
        }
        gameSysGO = GameObject.Find("GameSystem-Main");
        gameMainCam = GameObject.Find("Main Camera");
        audioMgr = gameSysGO.GetComponent<AudioSource>();
        localTakenBullet = 0;
        localAttack = 50;
        // An 8-second fuse. While it is pending it also acts as the live flag checked in
        // OnTriggerEnter2D, so no triggers are handled once it has fired or the ball has burst.
        Invoke("NotDestroyed", 8.0f);
        rig = GetComponent<Rigidbody2D>();
        rig.velocity = transform.right * -1.4f;
    }

    /// <summary>
    /// 可调整大小的自定义射击方法（附带大小变量）
    /// </summary>
    /// <param name="_scale">调整大小</param>
    public void ShootBall(Vector3 _scale)
    {
        transform.localScale = _scale;
        localStartScale = _scale;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (IsInvoking("NotDestroyed"))
        {
            if (other.tag == "Bullets" && other.GetComponent<BulletControl>().GetBulletOwner() != "Player")
            {
                localTakenBullet += 1;
                // Each absorbed bullet adds its attack to the pool; starting from 50, ten bullets
                // of 5 attack make 100.
                localAttack += other.GetComponent<BulletControl>().GetBulletAttack();
                Destroy(other);
                // The ball shrinks by 0.02 on x and y for every bullet it takes.
                transform.localScale -= new Vector3(0.02f, 0.02f, 0.0f);
                if (localTakenBullet == maxTakenBullet)
                {
                    OnHitted();
                }
            }
            if (other.tag == "Walls")
            {
                OnHitted();
            }
        }
    }

    /// <summary>
    /// 子弹自定义受击后的处理封装方法
    /// </summary>
    private void OnHitted()
    {
        // Cancelling the fuse turns the live flag off, so later triggers are ignored and the burst
        // cannot run a second time before the destroy completes.
        CancelInvoke("NotDestroyed");
        if (PlayerPrefs.GetInt("settingSfxMuted") == 0)
        {
            audioMgr.PlayOneShot(hitSfx);
        }
        Instantiate(explodeFx, transform.position, Quaternion.identity);
        gameMainCam.GetComponent<CamControl>().CamShake(4, 0.4f, true, 0.05f);  //爆炸时震动镜头
        GameObject[] oneEnemyList = GameObject.FindGameObjectsWithTag("Enemy");
        List<GameObject> enemyInAtkRange = new List<GameObject>();
        for (int i = 0; i  < oneEnemyList.Length; i++) 
        {
            if (Vector3.Distance(oneEnemyList[i].transform.position, transform.position) <= atkDist)
            {
                enemyInAtkRange.Add(oneEnemyList[i]);
            }
        }
        for (int i = 0; i < enemyInAtkRange.Count; i++)
        {
            // The pool is split evenly with integer truncation: 100 attack over 3 enemies gives 33
            // each. With no enemies in range the loop body never runs, so nothing is divided.
            int pieAttack = (int)(localAttack / enemyInAtkRange.Count);
            enemyInAtkRange[i].GetComponent<HPControl>().OnBeingAttacked(pieAttack);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// 爆破球强制销毁方法
    /// </summary>
    public void NotDestroyed()
    {
        // Runs when the fuse expires and bursts the ball exactly as a hit would.
        OnHitted();
    }
}
