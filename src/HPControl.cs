/*
 * Holds hit points for the player, enemies and boxes, and applies damage, healing, regeneration
 * and death. The tag selects the behavior. Enemies show a spawn effect and an HP label; when they
 * die they lower GameMaster.nowEnemyNum, roll a drop and grant saved exp and coins. Boxes copy the
 * player's max HP. The player gets a level bonus and triggers the lose screen once. Regeneration
 * keeps one OnHealing call pending at a time, each restoring up to healAmount after healSpeed
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPControl : MonoBehaviour
{
    public GameObject numTextCanva, hpTextCanva, enemySpawnFX;
    public bool isAttackable;

    private GameObject gameSysObj;
    private GameObject[] dropObjsGO;
    private bool isLosed;
    public float hp, maxHP, healSpeed, healAmount;

    private void Start()
    {
        if (this.gameObject.tag == "Enemy")
        {
            // Subtracting half the renderer height from the pivot height puts the effect at the
            // unit's feet.
            float _tempY = this.gameObject.GetComponent<Renderer>().bounds.size.y / -2f
                + this.gameObject.transform.position.y;
            Vector2 enemySpawnPos = new Vector2(this.gameObject.transform.position.x, _tempY);
            Instantiate(enemySpawnFX, enemySpawnPos, Quaternion.identity);
        }
        else if(this.gameObject.tag == "Boxes")
        {
            maxHP = GameObject.Find("Greenhead").GetComponent<HPControl>().maxHP;
            hp = maxHP;
        }

        if(this.gameObject.tag != "Player")//生成玩家自己头顶上显示生命值文字的canva，由于玩家的matex和文字不搭，所以不需要这么做，做这样操作的这个if语句也是。
        {
            GameObject showHP = Instantiate(hpTextCanva, this.transform.position, Quaternion.identity);
            HPTextShow showSc = showHP.GetComponent<HPTextShow>();
            showSc.ShowHPText(this.gameObject, "00fe00");
        }
        else  //按照玩家的情况进行加成
        {
            // Each level adds 28, e.g. level 3 adds 84, and hp starts full.
            maxHP += PlayerPrefs.GetInt("plyLv") * 28;
            hp = maxHP;
        }

        gameSysObj = GameObject.Find("GameSystem-Main");  //发现挂载有游戏系统脚本的对象
        // Enemy drops come from the same prefab list as the map obstacles.
        dropObjsGO = gameSysObj.GetComponent<GameMaster>().mapObjsGO;  //初始化存储敌人死亡时所掉落的物品数据表
        isLosed = false;
    }

    private void Update()
    {
        if (hp <= 0)  //如果HP小于0，一般只可能等于0了。
        {
            // Clearing markerActor here lets auto-lock choose a new target on a later frame.
            if(MarkerShow.markerActor == this.gameObject)  //如果死亡的单位正好是被瞄准的单位
            {
                MarkerShow.markerActor = null;  //那么先把这个单位留空
                Destroy(MarkerShow.markerSelf);  //再把瞄准的标志给摧毁
            }

            if (this.gameObject.tag == "Enemy")  //针对不同的死亡者，给予不同的死亡播报效果和死亡效果
            {
                //--------------------------------
                GameMaster.nowEnemyNum -= 1;
                // This count reaching zero is what starts GameMaster's next-wave logic.
                GameMaster.killedEnemiesNum += 1;

                // The roll runs from 0 to 10×L for L drop prefabs and drops only on 0..L−1, so the
                // chance is L in 10L+1, e.g. 3 in 31 for three prefabs.
                int _tempDropChoice = Random.Range(0, dropObjsGO.Length * 10 + 1);
                if (_tempDropChoice <= dropObjsGO.Length - 1)
                {
                    Instantiate(dropObjsGO[_tempDropChoice], this.transform.position, Quaternion.identity);
                }
                //--------------------------------
                int _tempEXPVal = Random.Range(12, 25);
                // Each kill gives 12 to 24 exp, written straight to PlayerPrefs.
                int _plyEXPVal = PlayerPrefs.GetInt("plyExp");
                PlayerPrefs.SetInt("plyExp", _plyEXPVal + _tempEXPVal);
                GameObject showed = Instantiate(numTextCanva, this.transform.position, Quaternion.identity);
                showed.GetComponent<NumTextShow>().ShowUINumText("EXP+" + _tempEXPVal, "ffcc00", 32, 0);
                //--------------------------------
                int _tempCoinVal = Random.Range(0, (GameMaster.roundsNum + 1) * (PlayerPrefs.GetInt("plyLv")) + 1);
                if (_tempCoinVal != 0)  //如果为0不生效
                {
                    // Coins run from 0 to (wave + 1) × level, e.g. 0 to 9 at wave 2 and level 3.
                    PlayerPrefs.SetInt("plyCoins", PlayerPrefs.GetInt("plyCoins") + _tempCoinVal);

                    GameObject showc = Instantiate(numTextCanva, this.transform.position, Quaternion.identity);
                    showc.GetComponent<NumTextShow>().ShowUINumText("金币+" + _tempCoinVal, "ffde00", 32, 0.6f);
                }
                //--------------------------------
                Destroy(this.gameObject);

            }
            else if (this.gameObject.tag == "Player" && !isLosed)
            {
                // The player is not destroyed and hp stays at or below 0, so this flag limits
                // OnLoseRound to a single call.
                isLosed = true;
                gameSysObj.GetComponent<GameMaster>().OnLoseRound();
            }
            else if(this.gameObject.tag == "Boxes")
            {
                Destroy(this.gameObject);
            }
        }

        if (healSpeed > 0 && healAmount > 0 && hp < maxHP && hp > 0 && !IsInvoking("OnHealing") && GameMaster.enemyCanMove)
            //如果有执行回复的参数，且当前不是死亡状态，且现在没有回复在执行，且游戏没有暂停，那么触发
        {
            // No new heal is scheduled while enemyCanMove is false.
            Invoke("OnHealing", healSpeed);
        }
    }

    //如果单位被攻击一次
    public void OnBeingAttacked(float _attack)
    {
        // GameMaster clears this on the player for invincibility; while it is false, a hit changes
        // nothing and shows no text.
        if (isAttackable)  //是否可被攻击（针对玩家）
        {
            //生命值数值的更改
            hp -= _attack;
            //产生伤害数值结果的UI
            GameObject showed = Instantiate(numTextCanva, this.transform.position, Quaternion.identity);
            showed.GetComponent<NumTextShow>().ShowUINumText("-" + _attack, "ff0000", 32, 0);
        }
    }

    //如果单位被回复hp值
    public void OnBeingHealed(float _amount)
    {
        //生命值数值的更改
        hp += _amount;
        //产生回复数值结果的UI
        GameObject showed = Instantiate(numTextCanva, this.transform.position, Quaternion.identity);
        // hp is not clamped to maxHP here, so callers limit the amount, as GameMaster does after a
        // wave.
        showed.GetComponent<NumTextShow>().ShowUINumText("+" + (int)_amount, "29ff42", 32, 0);
    }

    //如果单位被增加MaxHP值
    public void OnBeingAddMaxHP(float _amount)
    {
        //生命值数值的更改
        maxHP += _amount;
        // Raising hp by the same amount leaves the missing HP unchanged.
        hp += _amount;
        //产生回复数值结果的UI
        GameObject showed = Instantiate(numTextCanva, this.transform.position, Quaternion.identity);
        showed.GetComponent<NumTextShow>().ShowUINumText("最大HP+" + (int)_amount, "29ff42", 32, 0);
    }

    //通过延时调用来实现持续的自动回复生命
    private void OnHealing()
    {
        // Example: hp 95, maxHP 100 and healAmount 10 fail this test, so the else branch heals 5
        // and hp ends at exactly 100.
        if (hp <= maxHP - healAmount)
        {
            //生命值数值的更改
            hp += healAmount;
            //产生回复数值结果的UI
            GameObject showed = Instantiate(numTextCanva, this.transform.position, Quaternion.identity);
            showed.GetComponent<NumTextShow>().ShowUINumText("+" + (int)healAmount, "29ff42", 32, 0);
        }
        else
        {
            float _tempfloat = maxHP - hp;  //如果接下来的回复值溢出了生命值上限，那么就直接回复满（与防御溢出的监控机制方法一样）
            hp = maxHP;
            //产生回复数值结果的UI
            GameObject showed = Instantiate(numTextCanva, this.transform.position, Quaternion.identity);
            showed.GetComponent<NumTextShow>().ShowUINumText("+" + (int)_tempfloat, "29ff42", 32, 0);
        }
    }
}
