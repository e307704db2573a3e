/*
 * On a press, opens the joystick canvas and records the press position for JoystickMovement,
 * unless the joystick is already open or the saved lock setting is not 0.
 */
using UnityEngine;

public class JoystickCtrl : MonoBehaviour
{
    public GameObject joystickCanva;  //调用摇杆的拉取的canva


    //控制摇杆的启动
    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && !JoystickMovement.isClicked && PlayerPrefs.GetInt("settingJoystickLock") == 0)  //如果按到画布上且摇杆是关闭的，并且没有摇杆锁定的信号在时
        {
            Debug.Log("onnnnn");
            JoystickMovement.beginVec2Pos = Input.mousePosition;  //那么就拉出菜单，并获取摇杆的初始化信息
            joystickCanva.SetActive(true);
            JoystickMovement.isClicked = true;
        }
    }
}
