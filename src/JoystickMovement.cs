using UnityEngine;

/// <summary>
/// Floating joystick on the canvas that JoystickCtrl opens; while the press is held it turns the
/// finger's offset from the press point into the move direction that MoveControl reads, and when
/// the press ends it stops the move and closes its canvas.
/// </summary>
public class JoystickMovement : MonoBehaviour
{
    public static bool isClicked;  //摇杆是否已被拉出
    public static Vector2 beginVec2Pos;  //按下时的屏幕位置，即摇杆的中心
    public static Vector2 joystickInput;  //摇杆输出的移动方向

    private void Update()
    {
        if (Input.GetMouseButton(0))  //按住时，方向为摇杆中心指向手指的位置
        {
            Vector2 fingerPos = Input.mousePosition;
            joystickInput = (fingerPos - beginVec2Pos).normalized;
        }
        else  //松开时停止移动，并收起摇杆
        {
            joystickInput = Vector2.zero;
            isClicked = false;
            gameObject.SetActive(false);
        }
    }
}
