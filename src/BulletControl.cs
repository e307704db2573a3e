/*
 * Moves a projectile and handles its hits. A shooter calls ShootBullet right after Instantiate,
 * and that runs before this object's Start. Start can therefore read the stored shooter tag to
 * aim, and the stored speed to set the velocity. On a trigger, the target tag takes damage through
 * HPControl. Any other tag except the shooter's just ends the bullet, and Boxes also take damage
 * from shots not fired by Player. OnHitted plays the effect and the sound, then destroys the
 * bullet after a delay.
 */
using UnityEngine;

public class BulletControl : MonoBehaviour
{
    //向外暴露参数
    public float destroyTimer; //被击毁时过多久后自动消失
    public bool isStatic; //子弹是否保持物理飞行
    public bool isSpawnHitFx; //是否在击中action时生成特效
    public bool isFixed; //子弹是否会转向
    public GameObject hitFxGO; //打击时的特效物体
    public AudioClip hitSfx;
    public AudioClip spawnSfx;
    public bool isPlayHitSound;
    public bool isPlaySpawnSound;

    //模块内使用变量
    private float localSpeed, localAttack;
    private string localTargetTag, localShooterTag;
    GameObject gameSysGO;
    AudioSource audioMgr;

    private Rigidbody2D rig;
    // Start is called before the first frame update
    void Start()
    {
        // A fixed 15-second lifetime applies whether or not anything is hit.
        Destroy(gameObject, 15.0f);
        gameSysGO = GameObject.Find("GameSystem-Main");
        audioMgr = gameSysGO.GetComponent<AudioSource>();

        if (localShooterTag == "Player")
        {
            if (MarkerShow.markerActor != null)
            {
                //弹道调整
                Vector2 direction = transform.position - MarkerShow.markerActor.transform.position;
                direction = direction.normalized;
                transform.right = direction;
            }
        }
        else 
        {
            // Enemy shots use the same reversed direction, so they head toward the player's
            // position at spawn time.
            Vector2 direction = transform.position - GameMaster.playerGameobj.transform.position;
            direction = direction.normalized;
            transform.right = direction;
        }

        if(isPlaySpawnSound && PlayerPrefs.GetInt("settingSfxMuted") == 0)
        {
            audioMgr.PlayOneShot(spawnSfx);
        }

        rig = GetComponent<Rigidbody2D>();
        // The negative speed sends the bullet opposite to transform.right, toward the aimed
        // target.
        rig.velocity = transform.right * -localSpeed;

        if (isFixed)
        {
            transform.right = new Vector3(0f, 0f, 0f);
        }
    }

    public void ShootBullet(float _speed, float _attack, string _targetTag, string _shooterTag)
    {
        localSpeed = _speed;
        localAttack = _attack;
        localTargetTag = _targetTag;
        localShooterTag = _shooterTag;
        

    }

    public float GetBulletAttack()
    {
        return localAttack;
    }

    public string GetBulletOwner()
    {
        return localShooterTag;
    }

    //执行船体击毁想做的事情
    private void OnHitted(GameObject _other)
    {
        if (isSpawnHitFx) //如果在子弹击中时生成特效
        {
            // The effect faces away from the object that was hit.
            Vector2 direction = transform.position - _other.transform.position;
            direction = direction.normalized;
            
            GameObject fx = Instantiate(hitFxGO, transform.position, Quaternion.identity);
            fx.transform.right = direction;
        }

        if(isPlayHitSound && PlayerPrefs.GetInt("settingSfxMuted") == 0)
        {
            audioMgr.PlayOneShot(hitSfx);
        }

        // destroyTimer keeps the bullet alive a little longer after the hit.
        Destroy(gameObject, destroyTimer);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Tags that are neither the target nor the shooter, such as scenery, stop the bullet. The
        // shooter's own tag is skipped entirely, so a bullet never ends on its source.
        if(other.tag != localTargetTag && other.tag != localShooterTag)
        {
            if(other.tag == "Boxes" && localShooterTag != "Player")
            {
                other.GetComponent<HPControl>().OnBeingAttacked(localAttack);
            }

            OnHitted(other.gameObject);
        }
        else if(other.tag == localTargetTag)
        {
            // This assumes every object with the target tag has an HPControl.
            other.GetComponent<HPControl>().OnBeingAttacked(localAttack);
            OnHitted(other.gameObject);
        }
    }
}
