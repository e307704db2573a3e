/*
 * Handles the player's firing: bullets with a 0.25-second cooldown, and a skill ball with a
 * 20-second cooldown tied to its button. When auto-lock is on and nothing is marked, it targets
 * the nearest enemy on its own. GameMaster's OnQuickAim calls back into GetClosestEnemy to choose
 * that target.
 */
using UnityEngine;
using UnityEngine.UI;

public class GreenheadShoot : MonoBehaviour
{
    public GameObject createBullet;   //生成子弹的预制体
    public GameObject blueExplodeBall;   //生成蓝炸弹的预制体
    public float shootSpeed;  //射击速度
    public Button explodeBallButton;  //发射技能的按键，为了控制技能CD和按键可互动
    private GameObject gameSys;  //游戏系统对象
    public static float bulletAttack = 40f;  //角色的基础攻击力

    private void Start()
    {
        gameSys = GameObject.Find("GameSystem-Main");  //找到挂载此脚本的游戏系统
        // bulletAttack is static and keeps its value across scene loads, so each run starts again
        // from the base attack of 40 plus the level bonus.
        bulletAttack = 40f + PlayerPrefs.GetInt("plyLv") * 6;  //根据等级修改角色属性的攻击值
    }

    //每一帧都会控制和检查的自动锁定系统
    private void Update()
    {
        if(PlayerPrefs.GetInt("settingAutoLock") == 1 && MarkerShow.markerActor == null  //如果自动锁定是开启的，并且没有正在锁定的敌人及地图上还剩下敌人时
            && (GameObject.FindGameObjectsWithTag("Enemy")).Length != 0)
        {
            // Repeats every frame until a marker exists, since OnQuickAim sets markerActor through
            // MarkerShow.
            gameSys.GetComponent<GameMaster>().OnQuickAim();  //那么就锁定距离最近的敌人
        }
    }

    //射击按键点击就会执行的语句
    public void OnShoot()
    {
        if (!IsInvoking("OnReloading") && GameMaster.enemyCanMove)
        {
            GameObject _tempBullet = Instantiate(createBullet, this.transform.position, Quaternion.identity);
            BulletControl bCtrl = _tempBullet.GetComponent<BulletControl>();
            bCtrl.ShootBullet(shootSpeed, bulletAttack, "Enemy", "Player");

            // OnReloading does nothing; the pending Invoke itself is the timer checked above,
            // which allows at most four shots a second.
            Invoke("OnReloading", 0.25f);
        }
    }

    private void OnReloading()
    {

    }

    //技能CD结束后恢复按键的可互动
    private void OnReloadingExplodeBall()
    {
        explodeBallButton.interactable = true;
    }

    //点击按键执行的语句
    public void OnShootExplodeBall()
    {
        if (!IsInvoking("OnReloadingExplodeBall") && GameMaster.enemyCanMove)
        {
            GameObject _tempBall = Instantiate(blueExplodeBall, this.transform.position, Quaternion.identity);
            _tempBall.GetComponent<ExplodeBall>().ShootBall(new Vector3(4, 4, 4));
            explodeBallButton.interactable = false;  //防止长按时（CD时间内）生成同时按键激活，导致继续生成同样的炸弹

            Invoke("OnReloadingExplodeBall", 20);  //20秒的技能CD
        }
    }

    //获取最近的敌人对象（将此方法的传参放到GameMaster当中是为了方便快速锁定和自动锁定的调用，否则若自动调用的话就需要两个方法以适应了）
    public GameObject GetClosestEnemy()
    {
        GameObject[] _tempAllEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        // The search starts at 10000, so only an enemy nearer than that replaces index 0; if none
        // is nearer, the first enemy found is returned.
        float _oldDistance = 10000f;
        float _tempDistance = 0;
        int recordID = 0;
        for(int i = 0; i < _tempAllEnemies.Length; i++)
        {
            _tempDistance = Vector3.Distance(this.transform.position, _tempAllEnemies[i].transform.position);
            if(_tempDistance < _oldDistance)
            {
                _oldDistance = _tempDistance;
                recordID = i;
            }
        }

        return _tempAllEnemies[recordID];
    }
}
