/*
 * Fires one bullet from the enemy's position every 1.5–3 seconds while enemies may move. The
 * bullet gets the attack value from EnemyAttackPublic and the tags Player as target and Enemy as
 * shooter.
 */
using UnityEngine;

public class LighterShoot : MonoBehaviour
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
        // Checking IsInvoking keeps only one shot pending, so the random delay sets the fire rate.
        if (!IsInvoking("OnceShoot") && GameMaster.enemyCanMove)
        {
            Invoke("OnceShoot", (Random.value * 1.5f) + 1.5f);
        }
    }

    void OnceShoot()
    {
        GameObject bullet = Instantiate(createBullet, transform.position, Quaternion.identity);
        bullet.GetComponent<BulletControl>().ShootBullet(shootSpeed, bulletAttack, "Player", "Enemy");

        // The spawn sound plays only when the saved sfx setting is unmuted and the flag is set.
        if (PlayerPrefs.GetInt("settingSfxMuted") == 0 && isPlaySpawnSfx)
        {
            audioMgr.PlayOneShot(spawnSfx);
        }
    }
}
