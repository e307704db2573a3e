/*
 * Fills two text labels once at start with the saved level, experience, coins and the best wave
 * count from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SM_SlotShower : MonoBehaviour
{
    public Text slotShowText;
    public Text recordShowText;

    private void Start()
    {
        slotShowText.text =  "存档详情：玩家经验：Lv." + PlayerPrefs.GetInt("plyLv").ToString() + " --> "
                            + PlayerPrefs.GetInt("plyExp").ToString() + " Exp  " + "金币数：" 
                            + PlayerPrefs.GetInt("plyCoins").ToString() + " 个";
        recordShowText.text = "成绩详情：最多挺过了 " + PlayerPrefs.GetInt("infoMaxRounds") + " 波攻击";
    }
}
