using UnityEngine;

public class LeafMove : MonoBehaviour
{
    Vector2 plyPos;
    GameObject ply;

    /// <summary>
    /// Static, so the speed is shared by every instance of this type.
    /// </summary>
    public static float moveSpeed = 3.8f;
    bool canMove = true;
    // Start is called before the first frame update
    void Start()
    {
        ply = GameObject.Find("Greenhead");
        plyPos = ply.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        canMove = GameMaster.enemyCanMove;
        if(!IsInvoking("GetPlyPos") && canMove)
        {
            // A new target is picked every 3 to 4 seconds.
            Invoke("GetPlyPos", 3f + Random.value);
        }

        if(canMove)
        {
            transform.position = Vector2.MoveTowards(transform.position, plyPos, moveSpeed * Time.deltaTime);
        }
    }

    void GetPlyPos()
    {
        Vector2 localPlyPos = ply.transform.position;
        // The integer Random.Range gives offsets of -2 to 1 on each axis.
        plyPos = localPlyPos + new Vector2(Random.Range(-2, 2), Random.Range(-2, 2));
    }
}
