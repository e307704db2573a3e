/*
 * A pickup that works when a collider tagged Player touches it. It removes itself and rolls a
 * 5–20% boost to the shared static bullet attack. If the boosted attack would pass a cap built
 * from the saved level and the round count, it adds 16–32 saved experience instead. Either way, it
 * spawns a text canvas at the player showing the reward.
 */
using UnityEngine;

public class AttackUp : MonoBehaviour
{
    float addAtk;

    public GameObject numTextCanva; //生成数字的画布

    GameObject gameSysGO;
    
    // Start is called before the first frame update
    void Start()
    {
        gameSysGO = GameObject.Find("GameSystem-Main");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            Destroy(gameObject);

            // Integer Random.Range leaves out the upper bound, so the roll is 5 to 20; a roll of
            // 12 gives 0.12.
            float addPer = Random.Range(5, 21) / 100f;
            // The cast cuts off the fraction: an attack of 40 at 0.12 gives 4.8, which becomes 4.
            addAtk = (int)(GreenheadShoot.bulletAttack * addPer);

            int localLv = PlayerPrefs.GetInt("plyLv");
            // For example, level 2 in round 3 gives a cap of 330.
            float maxAtkNum = localLv * 55 * GameMaster.roundsNum;

            if (addAtk + GreenheadShoot.bulletAttack > maxAtkNum)
            {
                int localAddExp = Random.Range(16, 33);
                int localExpOld = PlayerPrefs.GetInt("plyExp");

                PlayerPrefs.SetInt("plyExp", localExpOld + localAddExp);
                GameObject newNum = Instantiate(numTextCanva, other.transform.position, Quaternion.identity);
                newNum.GetComponent<NumTextShow>().ShowUINumText("EXP+" + localAddExp.ToString(), "ffcc00", 32);

                //加经验
            }
            else
            {
                GreenheadShoot.bulletAttack = GreenheadShoot.bulletAttack + addAtk;

                GameObject newNum = Instantiate(numTextCanva, other.transform.position, Quaternion.identity);
                newNum.GetComponent<NumTextShow>().ShowUINumText("攻击+" + (addPer*100).ToString() + "%", "aeff00", 32);
            }
        }
    }
}
