/*
 * Moves an enemy toward a target point. The point is re-picked every 2.8–3.8 seconds as the
 * player's position plus a random offset. The enemy halts within maxDistance of the player.
 */
using UnityEngine;

public class RedcanMove : MonoBehaviour
{
    GameObject ply;
    Rigidbody2D plyRD;
    Vector2 plyPos;

    public float maxDistance;

    public static float moveSpeed;
    bool canMove;

    void Awake()
    {
        // The speed is static, so it is shared by all instances and reset by each Awake.
        moveSpeed = 1.2f;
    }

    // Start is called before the first frame update
    void Start()
    {
        ply = GameObject.Find("Greenhead");
        plyRD = ply.GetComponent<Rigidbody2D>();

        plyPos = plyRD.position;

        canMove = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (canMove)
        {
            transform.position = Vector2.MoveTowards(transform.position, plyPos, moveSpeed * Time.deltaTime);
        }

        if (!IsInvoking("setTargPos") && canMove)
        {
            Invoke("setTargPos", 2.8f + Random.value);
        }

        // Inside maxDistance the enemy stops; outside it, it follows the global enemyCanMove flag.
        if (Vector3.Distance(plyRD.position, transform.position) <= maxDistance)
        {
            canMove = false;
        }
        else
        {
            canMove = GameMaster.enemyCanMove;
        }
    }

    void setTargPos()
    {
        // Integer Random.Range leaves out the maximum, so each axis is offset by -4 to 3.
        plyPos = plyRD.position + new Vector2(Random.Range(-4, 4), Random.Range(-4, 4));
    }
}
