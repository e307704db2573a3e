using UnityEngine;

/// <summary>
/// Moves the player each frame by the joystick vector and flips the sprite horizontally to face the
/// movement.
/// </summary>
public class MoveControl : MonoBehaviour
{
    public static float moveSpeed = 2.9f;  //角色的移动速度

    private Vector2 moveDrct;  //GreenHead角色的移动方向

    // moveSpeed is static and keeps its value across scene loads, so each run starts again from
    // the base speed.
    void Start()
    {
        moveSpeed = 2.9f;
    }

    // Update is called once per frame
    void Update()
    {
        moveDrct = JoystickMovement.joystickInput;  //每帧移动GreenHead角色

        Vector2 location = this.transform.position;  //以当前位置作为基础位置
        this.transform.position = location + moveDrct * moveSpeed * Time.deltaTime;  //加上摇杆的方位
        if (moveDrct.x > 0)
        {
            // The sprite faces left by default, so rightward movement mirrors it; a z scale of 0
            // flattens depth.
            this.transform.localScale = new Vector3(-1, 1, 0);
        }
        else
        {
            this.transform.localScale = new Vector3(1, 1, 0);
        }
    }
}
