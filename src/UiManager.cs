/*
 * Runs the in-level UI: timer and death labels, pause, game over with a paid revive, victory with
 * saved results, and scene changes. It works with Player.Instance, whose isStopGame flag gates the
 * timer here and is set on pause and victory. Play is frozen through Time.timeScale, and LoadScene
 * restores it to 1 before any scene change. Deaths, clear times and revive counts persist in
 * PlayerPrefs under static keys that StartManager reads for the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiManager : MonoBehaviour
{
    [Header("游戏按钮")]
    private Player player;//游戏角色引用
    public GameObject menu;
    public GameObject menuButton;
    public GameObject gameOverMenu;
    
    public static UiManager Instance;//UI管理器单例
    public GameObject nextButton;
    public GameObject gameVictoryMenu;
    public Button adsButton;//勇士奖励按钮
    public Text gameVictoryText;//检查中文本
    public GameObject mainMenuButton;
    [Header("游戏时间相关")]
    public Text gameTimeText;
    public float gameTime;//游戏时间
    [Header("游戏死亡次数相关")]
    public Text gameOverText;//游戏中死亡文本
    public static string die = "die";
    [Header("虚拟按钮")]
    public GameObject virtualButton;
    public GameObject fixedButton;
    [Header("Move Button Input")]
    public float moveInput;//获取虚拟按钮输入的Input
    /// <summary>
    /// Level count. StartManager counts cleared levels from 1 to this value, and GameVictory offers
    /// a next level only below it.
    /// </summary>
    public static int count = 9;
    /// <summary>
    /// 初始化相关
    /// </summary>
    private void Awake()
    {
        Instance = this;
        menu.SetActive(false);
        nextButton.SetActive(false);
        // Control mode chosen on the menu: stored 0 or 1, or an unset key, shows the virtual
        // joystick; any other value shows the fixed buttons.
        virtualButton.SetActive(StartManager.GetRouletteSelect());
        fixedButton.SetActive(!StartManager.GetRouletteSelect());
        if (isWin())
        {
            virtualButton.SetActive(false);
        }
    }

    public bool isWin()
    {
        return false;
    }

    public void ButtonJumpInput(int i)
    {
        Player.Instance.ButtonJumpInput(i);
    }

    // Start is called before the first frame update
    void Start()
    {
        player = Player.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // The timer and labels advance only while the player is not stopped; the death label
        // re-reads PlayerPrefs every frame.
        if (!player.isStopGame)
        {
            gameTime += Time.deltaTime;
            gameTimeText.text = Lang.GetLangText("游戏时间:", "Game Time:") + gameTime.ToString("000");
            gameOverText.text = Lang.GetLangText("死亡次数:", "Deaths:") + PlayerPrefs.GetInt(die).ToString();
        }

      

        if (Input.GetKeyDown(KeyCode.R))
        {
            ReStartGame();
        }

        // Escape pauses only where the pause button shows, not on the game over or victory menu.
        if (Input.GetKeyDown(KeyCode.Escape) && menuButton.activeSelf)
        {
            StopGame();
        }
    }

    /// <summary>
    /// 显示游戏结束界面
    /// </summary>
    public void GameOver()
    {
        // Revive is offered only with at least one coin and while this player's adsCount is below
        // 1.
        adsButton.interactable = StartManager.GetGameMoney() > 0 && Player.Instance.adsCount < 1;
        gameOverMenu.SetActive(true);
        menuButton.SetActive(false);
        Time.timeScale = 0;

        // Increments the persistent death counter, which StartManager shows on the menu.
        var v = PlayerPrefs.GetInt(die);
        PlayerPrefs.SetInt(die, ++v);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 显示游戏胜利界面
    /// </summary>
    public void GameVictory()
    {
        gameVictoryText.text = Lang.GetLangText("通关时间:", "Game Time:") + gameTime.ToString("000") +
                               Lang.GetLangText("秒", "second");
        Time.timeScale = 0;
        player.isStopGame = true;
        gameVictoryMenu.SetActive(true);
        menuButton.SetActive(false);
        
        // 下一关配置
        if (SceneManager.GetActiveScene().buildIndex < UiManager.count)
        {
            // Example: with count 9, finishing scene 8 shows the next button, while finishing
            // scene 9 shows the main menu button.
            nextButton.SetActive(true);
        }
        else
        {
            mainMenuButton.SetActive(true);
        }
        // 将关卡进度设置为当前关卡
        GameLevel.SetIndex(SceneManager.GetActiveScene().buildIndex);
        // Saves this level's clear time under gameTimeStr plus the scene index, which is the key
        // StartManager sums for total time.
        PlayerPrefs.SetFloat(gameTimeStr+SceneManager.GetActiveScene().buildIndex.ToString(),gameTime);
        ChallengeInfo.Instance.SetInfo(SceneManager.GetActiveScene().buildIndex, gameTime.ToString("000"));
    }

    public static string gameTimeStr = "gameTimeStr";
    public static string gameDieStr = "gameDieStr";

    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void StopGame()
    {
        // A time scale of 0 halts time-scaled updates; ContinueGame undoes the menu, the time
        // scale and the flag.
        menu.SetActive(true);
        Time.timeScale = 0;
        player.isStopGame = true;
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ContinueGame()
    {
        menu.SetActive(false);
        gameOverMenu.SetActive(false);
        menuButton.SetActive(true);
        Time.timeScale = 1;
        player.isStopGame = false;
    }

    /// <summary>
    /// 重新开始游戏
    /// </summary>
    public void ReStartGame()
    {
        // Records the current level so the menu's Continue button reopens it.
        PlayerPrefs.SetInt("scene", SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.Save();
        LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// 跳转到指定场景，第一关开始
    /// </summary>
    public void LoadScene(int i)
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(i);
    }

    /// <summary>
    /// 退出游戏，需要打包后才能生效
    /// </summary>
    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// 加载下一关游戏
    /// </summary>
    public void NextGame()
    {
        // Loads the next build index, so level order follows build order.
        LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    /// <summary>
    /// Revive flow: counts the revive, spends one coin, resumes time, has Player reset itself and
    /// restores the pause button.
    /// </summary>
    public void RestPlayer()
    {
        SetAdsCount();
        StartManager.UseGameMoney();
        Time.timeScale = 1;
        Player.Instance.ResetObj();
        gameOverMenu.SetActive(false);
        menuButton.SetActive(true);
    }

    private static string ads = "ads";

    private static void SetAdsCount()
    {
        // Running total of revives, which the menu shows as the resurrection count.
        var v = PlayerPrefs.GetInt(ads);
        PlayerPrefs.SetInt(ads, ++v);
        PlayerPrefs.Save();
    }

    public static int GetAdsCount()
    {
        return PlayerPrefs.GetInt(ads);
    }

    public void MoveButtonInput(float move)
    {
        // Holds the virtual button's value until MoveButtonUp resets it to 0 on release.
        moveInput = move;
    }

    public void MoveButtonUp()
    {
        moveInput = 0;
    }
}
