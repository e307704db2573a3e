/*
 * Shows the saved coins, experience and level, and converts an entered number of coins into
 * experience in PlayerPrefs when the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SM_CoinExpShow : MonoBehaviour
{
    public Text detailValueText;
    public Text inputText;
    public Text statuText;

    // Update is called once per frame
    private void Update()
    {
        detailValueText.text = "金币数：" + PlayerPrefs.GetInt("plyCoins").ToString() + "\n经验值：" + PlayerPrefs.GetInt("plyExp").ToString()
                                + " Exp --> " + "Lv." + PlayerPrefs.GetInt("plyLv").ToString();
    }

    /// <summary>
    /// 金币转化经验值
    /// </summary>
    public void OnClickingChangeButton()
    {
        int curValue = 0;
        // Text that fails to parse leaves 0, which then passes the check and converts zero coins.
        int.TryParse(inputText.text, out curValue);
        // Negative amounts and amounts above the saved coin count are rejected.
        if (curValue >= 0 && PlayerPrefs.GetInt("plyCoins") >= curValue)
        {
            // Each coin buys 3 exp, so 10 coins give 30 exp.
            int changeValue = curValue * 3;
            PlayerPrefs.SetInt("plyExp", PlayerPrefs.GetInt("plyExp") + changeValue);
            PlayerPrefs.SetInt("plyCoins", PlayerPrefs.GetInt("plyCoins") - curValue);
            statuText.text = "状态：已成功将 " + inputText.text + " 金币转化为 " + changeValue.ToString() + " Exp！";
        }
        else
        {
            statuText.text = "状态：错误！您没有足够的金币来转化！";
        }
    }
}
