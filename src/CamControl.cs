using UnityEngine;

public class CamControl : MonoBehaviour
{
    //地图属性定义
    GameObject ply;
    Vector3 plyPos, trgPos, finPos;

    //第二种震动算法
    bool localShakeDrct; //true为位前移，false为位后移
    float localShakeSpeed, localShakeFadeSpd; //震动速度和震动衰减速度
    Vector3 localShakeInitPos; //震动初始值
    int localShakeMaxTimes, localShakeNowTimes; //震动总次数与现在震动次数

    //属性都绑定在bg上
    //初始化变量
    void Start()
    {
        ply = GameObject.Find("Greenhead");
        transform.position = ply.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsInvoking("OnceShake"))
        {
            plyPos = ply.transform.position;
            trgPos = new Vector3(plyPos.x, plyPos.y, -10f);
            // While a shake is pending, following is paused so the two do not fight over the
            // position.
            finPos = Vector3.Slerp(transform.position, trgPos, Time.deltaTime * smooth);

            transform.position = new Vector3(finPos.x, finPos.y, -10f);
        }
    }

    //公开属性
    public float smooth;
    
    /// <summary>
    /// Plans _times + 1 calls, one every _duration seconds; with fade the offset drops by _speed /
    /// _times each call, so 4 shakes at 0.4 give 0.4, 0.3, 0.2, 0.1.
    /// </summary>
    public void CamShake(int _times, float _speed, bool _fade, float _duration)
    {
        localShakeDrct = false;
        localShakeSpeed = _speed;
        localShakeNowTimes = 0;

        if(_fade)
        {
            localShakeFadeSpd = _speed / _times;
        }
        else
        {
            localShakeFadeSpd = 0f;
        }

        localShakeInitPos = transform.position;
        localShakeMaxTimes = _times;

        for (int i = 0; i <= _times; i++)
        {
            Invoke("OnceShake", _duration * (i + 1));
        }
    }

    void OnceShake()
    {
        // Each shake offsets from the saved start point, so the offsets alternate around it and do
        // not add up.
        transform.position = localShakeInitPos; //重置至最初点
        localShakeNowTimes ++; //转换方向后累计循环次数

        if (!localShakeDrct) //需要转换方向至向右偏移
        {
            transform.position = transform.position + new Vector3(localShakeSpeed, localShakeSpeed, 0); //将Bg本体向右位移localShakeSpeed大小
            localShakeDrct = true; //转换方向
        }
        else
        {
            transform.position = transform.position - new Vector3(localShakeSpeed, localShakeSpeed, 0); //将Bg本体向左位移localShakeSpeed大小
            localShakeDrct = false; //转换方向
        }

        localShakeSpeed -= localShakeFadeSpd;

        // Snaps to the player's position, keeping the camera's depth, once the count is reached;
        // the Update follow takes over after the last call.
        if (localShakeNowTimes >= localShakeMaxTimes)
        {
            transform.position = new Vector3(ply.transform.position.x, ply.transform.position.y, localShakeInitPos.z);
        }
        
    }
}
