/*
 * Drives the start menu: continuing or starting levels, showing saved progress, and storing the
 * chosen character, currency, language and control mode in PlayerPrefs. Most setters save and then
 * reload scene 0 so the menu rebuilds its labels in Start. LoadScene records the last level index
 * under the key scene, which ContinueGame reads back. Instance is assigned only after GetGameInfo
 * has filled in the labels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartManager : MonoBehaviour
{
    #region 开始界面针对于视觉

    public GameObject gameMenu;
    public GameObject gameOption;
    #endregion

    #region 豁免him广告按钮的物体
    public GameObject exemptMenu;
    #endregion

    #region 游戏信息界面
    public Text gameInfo;
    public Text gameTime;
    public Text gameDie;
    public Text version;
    public Text gameRestText;
    public Text gameMoneyText;
    public static StartManager Instance;
    private static string _playerKey = "playerKey";
    private static string GameMoney = "GameMoney";

    public static string rouletteSelect = "rouletteSelect";
    #endregion

    private void Awake()
    {
        Application.targetFrameRate = 120;
    }

    void Start()
    {
        GetGameInfo();
        version.text = "v" + Application.version;

        Instance = this;
    }
    #region 开始游戏的按钮
    /// <summary>
    /// 开始游戏的按钮
    /// </summary>
    public void ContinueGame()
    {
        // An unset key reads as 0, so a first run opens the option panel instead of a level; any
        // saved level index is loaded directly.
        var index = PlayerPrefs.GetInt("scene");
        if (index == 0)
        {
            gameMenu.SetActive(false);
            gameOption.SetActive(true);
        }
        else
        {
            LoadScene(index);
        }
    }

    /// <summary>
    /// 跳转到指定场景，第一关开始
    /// </summary>
    public void LoadScene(int i)
    {
        SceneManager.LoadScene(i);
        // A level's index is saved before the new scene finishes loading, so a later Continue
        // returns to it; reloading the menu (scene 0) keeps the saved level.
        if (i != 0)
        {
            PlayerPrefs.SetInt("scene", i);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// 退出游戏，需要打包后才能生效
    /// </summary>
    public void QuitGame()
    {
        Application.Quit();
    }
    #endregion
    
    #region 游戏通关以及游戏死亡的时候更新部分数据
    private void GetGameInfo()
    {
        int count = 0;
        float time = 0;
        // Scans levels 1 through UiManager.count. A level counts as cleared when its ChallengeInfo
        // entry holds any text, and its saved clear time adds to the total.
        for (var i = 1; i <= UiManager.count; i++)
        {
            if (!PlayerPrefs.GetString(ChallengeInfo._key + i).Equals(""))
            {
                count++;
            }

            var t = PlayerPrefs.GetFloat(UiManager.gameTimeStr + i);
            if (t != 0)
            {
                time += t;
            }
        }

        var restText = Lang.GetLangText("通关进度:", "game record:");

        gameInfo.text = restText + count + "/" + UiManager.count;
        // Example: times of 12.2 and 30.1 sum to 42.3, which is shown as 042.
        gameTime.text = Lang.GetLangText("总计时间:", "total time:") + time.ToString("000");
        gameDie.text = Lang.GetLangText("死亡次数:", "mortality:") + PlayerPrefs.GetInt(UiManager.die).ToString("000");

        gameRestText.text = Lang.GetLangText("复活次数:", "resurrection:") + UiManager.GetAdsCount().ToString("000");
        gameMoneyText.text = Lang.GetLangText("游戏币:", "game currency:") + GetGameMoney().ToString("000");
    }
    #endregion

    #region 选择人物的方法
    public void SetPlayerIndex(int index)
    {
        PlayerPrefs.SetInt(_playerKey, index);
        PlayerPrefs.Save();
        // Reloads the active scene through LoadScene; when that scene is the menu at index 0, no
        // level index is saved.
        LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public static int GetPlayerIndex()
    {
        return PlayerPrefs.GetInt(_playerKey);
    }
    #endregion

    #region 游戏货币
    /// <summary>
    /// Adds v to the stored balance and reloads the menu so the currency label refreshes.
    /// </summary>
    public void UpdateGameMoney(int v)
    {
        var gameMoney = GetGameMoney();
        gameMoney += v;
        PlayerPrefs.SetInt(GameMoney, gameMoney);
        PlayerPrefs.Save();

        LoadScene(0);
    }

    public static int GetGameMoney()
    {
        return PlayerPrefs.GetInt(GameMoney);
    }

    /// <summary>
    /// Subtracts exactly one coin and saves without reloading. UiManager's revive button is
    /// interactable only while the balance is above 0.
    /// </summary>
    public static void UseGameMoney()
    {
        var gameMoney = GetGameMoney();
        gameMoney--;
        PlayerPrefs.SetInt(GameMoney, gameMoney);
        PlayerPrefs.Save();
    }

    #endregion
    #region 语言界面

    public void SetLangEnglish()
    {
        Lang.SetLang(Lang.LangType.English);
        LoadScene(0);
    }

    public void SetLangChinese()
    {
        Lang.SetLang(Lang.LangType.Chinese);
        LoadScene(0);
    }

  

    /// <summary>
    /// Stores the control mode index and reloads the menu; UiManager reads it back through
    /// GetRouletteSelect.
    /// </summary>
    public void RouletteSelect(int i)
    {
        PlayerPrefs.SetInt(rouletteSelect, i);
        PlayerPrefs.Save();
        LoadScene(0);
    }

    public static bool GetRouletteSelect()
    {
        var value = PlayerPrefs.GetInt(rouletteSelect);
        // Stored 0 or 1, which includes an unset key, gives true, and UiManager then shows the
        // virtual joystick instead of the fixed buttons. Any other value gives false.
        return value == 0||value==1;
    }
    #endregion
}
