/*
 * Keeps a floating HP label above one unit. HPControl creates the label and calls ShowHPText at
 * once, so the unit is stored before Start caches its HPControl. Each frame the text is refreshed
 * and the label moved above the unit; once hp reaches 0, the text turns red and the label removes
 * itself 3 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPTextShow : MonoBehaviour
{
    public Text showHPText;
    private GameObject localGameobj;  //要显示的文字是属于哪个单位*需挂载HPControl脚本的
    private HPControl localGObjHPC;  //获取挂载HPControl本地组建
    private string localColor;  //本地HP显示文字的颜色
    private float localMaxhp;  //本地MaxHP值的参数

    private void Start()
    {
        localGObjHPC = localGameobj.GetComponent<HPControl>();  //初始化存储组建
    }

    private void Update()
    {
        if (!IsInvoking("OnDestroy"))  //怪物没死
        {
            // A unit removed without dying, such as a box cleared with the old map, takes its
            // label with it.
            if (localGameobj == null)
            {
                Destroy(this.gameObject);
                return;
            }
            // The max shown is the one captured in ShowHPText, so later increases to maxHP do not
            // appear.
            if (localGObjHPC.hp > 0)
            {
                showHPText.text = "<color=#" + localColor + ">"
             + localGObjHPC.hp.ToString() + "/" + localMaxhp + "</color>";
            }
            else
            {
                showHPText.text = "<color=#" + "ff0000" + ">"
            + "0/" + localMaxhp.ToString() + "</color>";
                // While this Invoke is pending, the whole Update body is skipped, so the call is
                // scheduled once and the destroyed unit is never read.
                Invoke("OnDestroy", 3);  //怪物死亡3秒后自我摧毁
            }
            

            //实时把显示文字的画布定位在对应怪物头顶上
            float headY = localGameobj.GetComponent<Renderer>().bounds.size.y / 2f
                        + localGameobj.transform.position.y;
            Vector3 anchor = localGameobj.transform.position;
            this.transform.position = new Vector3(anchor.x, headY + 0.1f, anchor.z);
        }
    }

    private void OnDestroy()
    {
        Destroy(this.gameObject);
    }

    //初始化脚本中的基础信息来生成显示文字
    public void ShowHPText(GameObject _gameobj, string _color)
    {
        HPControl localGH = _gameobj.GetComponent<HPControl>();
        showHPText.text = "<color=#" + _color + ">"
            + localGH.hp.ToString() + "/" + localGH.maxHP.ToString() + "</color>";
        localGameobj = _gameobj;
        localColor = _color;
        localMaxhp = localGH.maxHP;
    }
}
