/*
 * Refreshes the player HUD every frame: the HP bar and text from the player's HPControl, the
 * experience bar and level text from saved PlayerPrefs values against ExpController.lvUpValues,
 * and the wave and coin counters.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlyInfoTaskControl : MonoBehaviour
{
    // 常驻绑定实例
    private GameObject gameSysGO;
    private GameObject plyGO;
    private HPControl plyHPCtrl;

    // 挂载实例
    public Image hpBarFiller;
    public Image expBarFiller;
    public Text hpBarText;
    public Text expBarText;
    public Text roundText;
    public Text coinsText;

    // 表线程ply变量
    private int plyEXP;
    private int plyLV;

    // Start is called before the first frame update
    private void Start()
    {
        plyGO = GameObject.Find("Greenhead");
        gameSysGO = GameObject.Find("GameSystem-Main");
        plyHPCtrl = plyGO.GetComponent<HPControl>();
    }

    // Update is called once per frame
    private void Update()
    {
        // 读取玩家ply的信息
        plyEXP = PlayerPrefs.GetInt("plyExp");
        plyLV = PlayerPrefs.GetInt("plyLv");

        // 血量显示
        hpBarFiller.fillAmount = plyHPCtrl.hp / plyHPCtrl.maxHP;

        // 经验显示
        if (plyLV != 1)
        {
            // Fill is progress within the current level: lvUpValues[LV-2] is the threshold already
            // passed, lvUpValues[LV-1] the next one. With thresholds 100 and 250 at Lv.2 and 175
            // exp, (175-100)/(250-100) gives 0.5.
            expBarFiller.fillAmount = ((float)plyEXP - ExpController.lvUpValues[plyLV - 2]) / ((float)ExpController.lvUpValues[plyLV - 1] - ExpController.lvUpValues[plyLV - 2]);
        }
        else
        {
            // At level 1 the previous threshold is taken as 0.
            expBarFiller.fillAmount = (float)plyEXP / ExpController.lvUpValues[plyLV - 1];
        }

        // 文本内容显示
        hpBarText.text = plyHPCtrl.hp.ToString() + "/" + plyHPCtrl.maxHP.ToString() ;
        expBarText.text = "Lv." + plyLV.ToString() + " " + plyEXP.ToString() + "/" + ExpController.lvUpValues[plyLV - 1].ToString();
        // roundsNum is shown plus one, so a value of 0 reads as wave 1.
        roundText.text = "第 " + (GameMaster.roundsNum + 1).ToString() + " 波攻击";
        coinsText.text = PlayerPrefs.GetInt("plyCoins").ToString();
    }
}
