/*
 * Fires bursts of two bullets from the enemy's position while enemies may move. A new burst is
 * scheduled 1.9–2.9 seconds after the previous burst's call runs.
 */
using UnityEngine;

public class RedcanShoot : MonoBehaviour
{
    public GameObject createBullet;
    public float shootSpeed;

    private float bulletAttack;

    public AudioClip spawnSfx;
    public bool isPlaySpawnSfx;

    GameObject gameSysGO;
    AudioSource audioMgr;

    // Start is called before the first frame update
    void Start()
    {
        bulletAttack = GetComponent<EnemyAttackPublic>().attackNum;
        gameSysGO = GameObject.Find("GameSystem-Main");
        audioMgr = gameSysGO.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsInvoking("LoopShoot") && GameMaster.enemyCanMove)
        {
            Invoke("LoopShoot", 1.9f + Random.value);
        }
    }

    void LoopShoot()
    {
        // The first shot has no delay and the second comes 0.5 seconds later.
        for(int i = 0; i < 2; i ++)
        {
            Invoke("OnceShoot", i * 0.5f);
        }

        // The spawn sound plays once per burst, not once per bullet.
        if (PlayerPrefs.GetInt("settingSfxMuted") == 0 && isPlaySpawnSfx)
        {
            audioMgr.PlayOneShot(spawnSfx);
        }
    }

    void OnceShoot()
    {
        GameObject bullet = Instantiate(createBullet, transform.position, Quaternion.identity);
        // Each bullet gets the same speed and attack, targets Player and is owned by Enemy.
        bullet.GetComponent<BulletControl>().ShootBullet(shootSpeed, bulletAttack, "Player", "Enemy");
    }
}
