using UnityEngine;
using UnityEngine.UI;

public class NumTextShow : MonoBehaviour
{
    // 显示的UI文本和挂载的变量
    public Text showNumText;

    // 变量字段
    public float lifeTimer;
    public float riseSpeed;
    public float riseDistance;
    private Vector2 oldPos;
    private int runCounter;

    // Start is called before the first frame update
    private void Start()
    {
        // The object is destroyed lifeTimer seconds after it appears, whether or not the rise has
        // finished.
        Destroy(gameObject, lifeTimer);
    }

    // Update is called once per frame
    private void Update()
    {
        // The rise is counted in frames, not distance: it runs floor(riseDistance)+1 frames, so
        // riseDistance 20 and riseSpeed 0.05 lift 1.05 units, faster at higher frame rates.
        if (runCounter <= riseDistance)
        {
            runCounter++;
            oldPos = transform.position;    // 弹出的数字上浮
            transform.position = oldPos + new Vector2(0.0f, riseSpeed);
        }
    }

    /// <summary>
    /// 显示UI数字值文本的方法
    /// </summary>
    /// <param name="_amount">显示的文本值</param>
    /// <param name="_color">显示字体颜色（输入十六进制值）</param>
    /// <param name="_size">显示字体大小</param>
    /// <param name="_yoffset">显示初始的高度</param>
    public void ShowUINumText(string _amount, string _color, int _size = 32, float _yoffset = 0.0f)
    {
        transform.position += new Vector3(0.0f, _yoffset, 0.0f);
        showNumText.fontSize = _size;
        showNumText.text = "<color=#" + _color + ">" + _amount + "</color>";
        // Restarting the frame count makes the full rise begin from the offset position.
        runCounter = 0;
    }
}
