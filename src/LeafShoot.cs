/*
 * A close-range enemy attack. While the player is within 1.6 units and enemies may move, it
 * schedules a strike two seconds later. The strike spawns an attack object at the player's
 * position at that moment, set to hurt Player.
 */
using UnityEngine;

public class LeafShoot : MonoBehaviour
{
    public GameObject createAttack;
    public AudioClip attackSfx;

    private float attackAmount;
    private float plyDist;
    GameObject plyGO;

    // Start is called before the first frame update
    void Start()
    {
        plyGO = GameObject.Find("Greenhead");
        attackAmount = GetComponent<EnemyAttackPublic>().attackNum;
    }

    // Update is called once per frame
    void Update()
    {
        plyDist = Vector3.Distance(transform.position, plyGO.transform.position);

        if(plyDist < 1.6f && !IsInvoking("OnAttacking") && GameMaster.enemyCanMove)
        {
            Invoke("OnAttacking", 2f);
        }
    }

    void OnAttacking()
    {
        GameObject bullet = Instantiate(createAttack, plyGO.transform.position, Quaternion.identity);
        // A speed of 0 leaves the attack where it was spawned.
        bullet.GetComponent<BulletControl>().ShootBullet(0, attackAmount, "Player", "Enemy");
    }
}
