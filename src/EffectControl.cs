using UnityEngine;

public class EffectControl : MonoBehaviour
{
    public float fxAnimTime; //特效播放完要等多久才毁灭
    public bool isExpanding; //是否需要放大特效
    public float expandTimes; //扩大次数
    public float expandSpeed; //扩大速度

    // Start is called before the first frame update
    void Start()
    {
        // Destroy time counts from spawn, independent of expansion.
        Destroy(gameObject, fxAnimTime);
    }

    // Update is called once per frame
    void Update()
    {
        if (isExpanding) //如果是放大的特效
        {
            // Runs expandTimes + 1 times every frame, so the growth per frame is expandSpeed *
            // (expandTimes + 1) and depends on the frame rate.
            for (int i = 0; i <= expandTimes; i++)
            {
                transform.localScale = transform.localScale + new Vector3(expandSpeed, expandSpeed, expandSpeed);
            }
        }
    }
}
