/*
 * Moves an enemy toward a target point. The point is re-picked every 2.2–3.2 seconds as the
 * player's position plus a random offset. The enemy halts while it is within maxDistance of the
 * player.
 */
using UnityEngine;

public class LighterMove : MonoBehaviour
{
    GameObject ply;
    Rigidbody2D plyRD;
    Vector2 plyPos;

    public float maxDistance;
    
    public static float moveSpeed;
    bool canMove;
    
    void Awake()
    {
        // The speed is static, so every instance's Awake sets the same shared value.
        moveSpeed = 2.2f;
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
        if(canMove)
        {
            transform.position = Vector2.MoveTowards(transform.position, plyPos, moveSpeed * Time.deltaTime);
        }

        if(!IsInvoking("setTargPos") && canMove)
        {
            Invoke("setTargPos", 2.2f + Random.value);
        }

        // This is checked every frame. Inside the range the enemy stops; outside it, the global
        // enemyCanMove flag decides.
        if(Vector3.Distance(plyRD.position, transform.position) <= maxDistance)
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
        // Integer Random.Range leaves out the maximum, so each axis is offset by -5 to 4.
        plyPos = plyRD.position + new Vector2(Random.Range(-5, 5), Random.Range(-5 , 5));
    }
}
