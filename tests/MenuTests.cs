/*
 * Drives the start menu, coin exchange, help, settings and quit flows through the Play harness,
 * then checks the values saved in PlayerPrefs and the texts and sprites on screen. Each test
 * starts with Play.FirstLaunch. It then writes saved values directly or sends press, type and show
 * commands through Play.Act, and reads UI components back with Play.Find. PlayerPrefs is the
 * shared state: scenes read it on load and handlers write it, so a test sets values before the
 * load or press it wants to observe.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// The expected arrays in the first test are matched to these keys by position, so their order
    /// matters.
    /// </summary>
    private static readonly string[] keys = { "plyExp", "plyLv", "plyCoins", "settingSfxMuted", "settingAutoLock", "infoMaxRounds" };

    [Fact]
    public void FirstLaunchSeedsTheSaveOnceAndALaterLoadKeepsIt()
    {
        Play.FirstLaunch();
        // A fresh save holds level 1 and auto-lock on, and every other key is 0.
        Assert.Equal(new[] { 0, 1, 0, 0, 1, 0 }, Array.ConvertAll(keys, PlayerPrefs.GetInt));

        PlayerPrefs.SetInt("plyExp", 50);
        PlayerPrefs.SetInt("settingAutoLock", 0);
        // Loading the menu must not seed the save again: the 50 Exp and auto-lock 0 written above
        // survive.
        Play.Load("StartMenu");
        Assert.Equal(new[] { 50, 1, 0, 0, 0, 0 }, Array.ConvertAll(keys, PlayerPrefs.GetInt));
    }

    [Fact]
    public void StartMenuShowsTheSaveSlotAndTheBestWave()
    {
        Play.FirstLaunch();
        PlayerPrefs.SetInt("plyLv", 3);
        PlayerPrefs.SetInt("plyExp", 2000);
        PlayerPrefs.SetInt("plyCoins", 7);
        PlayerPrefs.SetInt("infoMaxRounds", 5);
        Play.Load("StartMenu");

        Assert.Equal("存档详情：玩家经验：Lv.3 --> 2000 Exp  金币数：7 个", Play.Find<Text>("SlotText").text);
        Assert.Equal("成绩详情：最多挺过了 5 波攻击", Play.Find<Text>("RecordText").text);
    }

    [Fact]
    public void CoinExchangeGivesThreeExpACoinAndRefusesWhatTheSaveCannotPay()
    {
        Play.FirstLaunch();
        PlayerPrefs.SetInt("plyCoins", 10);
        Play.Act("press OnOpeningMenu CoinExchangePanel");
        Play.Act("type CoinInput 4");
        Play.Act("press OnClickingChangeButton");
        // 4 coins at 3 Exp each: Exp 0 + 12 = 12, and coins 10 - 4 = 6.
        Assert.Equal((12, 6), (PlayerPrefs.GetInt("plyExp"), PlayerPrefs.GetInt("plyCoins")));
        Assert.Equal("状态：已成功将 4 金币转化为 12 Exp！", Play.Find<Text>("CoinStatus").text);
        Assert.Equal("金币数：6\n经验值：12 Exp --> Lv.1", Play.Find<Text>("CoinDetail").text);

        // With 6 coins left, 7 is more than the save holds and -1 is negative. Both must leave Exp
        // and coins at 12 and 6.
        foreach (string refused in new[] { "7", "-1" })
        {
            // Blanking the status first proves that this attempt wrote the refusal message, not
            // the earlier one.
            Play.Find<Text>("CoinStatus").text = "";
            Play.Act("type CoinInput " + refused);
            Play.Act("press OnClickingChangeButton");
            Assert.Equal((12, 6), (PlayerPrefs.GetInt("plyExp"), PlayerPrefs.GetInt("plyCoins")));
            Assert.Equal("状态：错误！您没有足够的金币来转化！", Play.Find<Text>("CoinStatus").text);
        }

        Play.Act("press OnClosingMenu CoinExchangePanel");
        Assert.False(Play.Find<Text>("CoinStatus").gameObject.activeInHierarchy);
    }

    [Fact]
    public void HelpPagesShowTheirTextsAndAnyOtherNumberClearsIt()
    {
        Play.FirstLaunch();
        Play.Act("press OnHelperMenu");
        Text shown = Play.Find<Text>("HelperText");
        string[] pages = new string[3];
        for (int page = 1; page <= 3; page++)
        {
            Play.Act("press OnHelperSelected " + page);
            pages[page - 1] = shown.text;
        }

        Assert.Contains("1 金币 = 3 Exp", pages[0]);
        Assert.Contains("请联系我", pages[1]);
        Assert.Contains("命运刹印", pages[2]);
        // Any number outside 1 to 3 empties the help text.
        Play.Act("press OnHelperSelected 4");
        Assert.Equal("", shown.text);
    }

    [Fact]
    public void SettingsTogglesFlipTheSavedValuesAndTheSceneShowsThemOnEntry()
    {
        Play.FirstLaunch();
        Play.Act("press OnSettingsMenu");
        Assert.Equal(("sound-on", "autolock-on"), (Play.Find<Image>("SfxToggle").sprite.name, Play.Find<Image>("AutoLockToggle").sprite.name));

        Play.Act("press OnClickedSfxToggle");
        Play.Act("press OnClickedAutoLockToggle");
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("settingSfxMuted"), PlayerPrefs.GetInt("settingAutoLock")));
        // Reloading shows that the scene picks its sprites from the saved values on entry.
        Play.Load("SettingsMenu");
        Assert.Equal(("sound-muted", "autolock-off"), (Play.Find<Image>("SfxToggle").sprite.name, Play.Find<Image>("AutoLockToggle").sprite.name));

        Play.Act("press OnClickedSfxToggle");
        Play.Act("press OnClickedAutoLockToggle");
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("settingSfxMuted"), PlayerPrefs.GetInt("settingAutoLock")));
        Assert.Equal(("sound-on", "autolock-on"), (Play.Find<Image>("SfxToggle").sprite.name, Play.Find<Image>("AutoLockToggle").sprite.name));
    }

    [Fact]
    public void DeletingTheSlotAndTheRecordResetsThem()
    {
        Play.FirstLaunch();
        PlayerPrefs.SetInt("plyExp", 900);
        PlayerPrefs.SetInt("plyLv", 4);
        PlayerPrefs.SetInt("plyCoins", 9);
        PlayerPrefs.SetInt("infoMaxRounds", 6);
        Play.Act("press OnSettingsMenu");
        Play.Act("press OnDeletingSlot");
        // Deleting the slot restores the seeded Exp, level and coins but keeps the best wave. Only
        // deleting the record zeroes it.
        Assert.Equal(new[] { 0, 1, 0, 6 }, Array.ConvertAll(new[] { "plyExp", "plyLv", "plyCoins", "infoMaxRounds" }, PlayerPrefs.GetInt));
        Play.Act("press OnDeletingRecord");
        Assert.Equal(0, PlayerPrefs.GetInt("infoMaxRounds"));
    }

    [Fact]
    public void EndGameStopsTheStart()
    {
        TextReader input = Console.In;
        // Program.Main reads its commands line by line from standard input. The second command is
        // echoed only if the loop carried on after EndGame.
        Console.SetIn(new StringReader("press EndGame\nshow\n"));
        try
        {
            string output = Play.Output(Program.Main);
            Assert.Contains("> press EndGame", output);
            Assert.DoesNotContain("> show", output);
        }
        finally
        {
            // Console.In is process-wide, so it is restored even when an assertion fails.
            Console.SetIn(input);
        }
    }
}
