/*
 * Each test plays the game through Program.Do with the same commands a user would type, then
 * checks the objects that Program.Find returns, Host's static state and the values in PlayerPrefs.
 * Host, Time, Application and PlayerPrefs are static, so every test shares them. The constructor
 * clears the settings and restarts at scene 0 before each test. xUnit runs the tests of one class
 * one after another. The helpers wrap the usual moves: Play returns the screen printed after the
 * last command, and Level goes through the level selection into a scene. One test runs the built
 * example in its own processes to see progress carried through PlayerPrefs.txt.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, played through the example host as a player would, each from empty settings.
/// </summary>
public class Jobs
{
    public Jobs()
    {
        // DeleteAll only replaces the dictionary, so a PlayerPrefs.txt left in the working
        // directory is never read afterwards.
        PlayerPrefs.DeleteAll();
        // The game restarts after the wipe so that scene 0's components wake with empty settings.
        Program.Start();
    }

    /// <summary>
    /// Each command still runs its own frame or frames. Aggregate keeps only the last result.
    /// </summary>
    private static string Play(params string[] commands) => commands.Aggregate("", (_, command) => Program.Do(command));
    /// <summary>
    /// LoadScene only takes effect at the end of that command's frame. When Level returns, the
    /// level's objects exist and have woken.
    /// </summary>
    private static void Level(int i = 1) => Play("Continue ContinueGame", $"Level{i} LoadScene {i}");
    private static bool Shown(string name) => Program.Find(name).activeInHierarchy;
    private static string Text(string name) => Program.Find(name).GetComponent<Text>().text;
    private static Transform Place(string name) => Program.Find(name).transform;
    private static Vector2 Velocity => Program.Find("Player").GetComponent<Rigidbody2D>().velocity;

    [Fact]
    public void ProgressPanelShowsTheSavedRecords()
    {
        // The records are set before Program.Start, so the menu reads them as it wakes. There is
        // one cleared level, giving 1/9. The total time is 12.4 + 30 = 42.4, shown as 042. The
        // deaths, revives and coins show as 007, 002 and 003.
        PlayerPrefs.SetString(ChallengeInfo._key + 2, "012");
        PlayerPrefs.SetFloat(UiManager.gameTimeStr + 2, 12.4f);
        PlayerPrefs.SetFloat(UiManager.gameTimeStr + 3, 30);
        PlayerPrefs.SetInt(UiManager.die, 7);
        PlayerPrefs.SetInt("ads", 2);
        PlayerPrefs.SetInt("GameMoney", 3);
        Program.Start();
        Assert.Equal(new[] { "game record:1/9", "total time:042", "mortality:007", "resurrection:002", "game currency:003", "v1.0" },
            new[] { "Cleared", "TotalTime", "Deaths", "Revives", "Coins", "Version" }.Select(Text));
    }

    [Fact]
    public void ContinueOpensTheLevelSelectionThenTheLevelSavedByAnEarlierStart()
    {
        Play("Continue ContinueGame");
        Assert.True(Shown("LevelSelect"));
        Assert.False(Shown("GameMenu"));
        // The first process picks level 3 and saves it to PlayerPrefs.txt in the temporary folder.
        // The second process, in the same folder, then goes straight into scene 3 on ContinueGame.
        var dir = Directory.CreateTempSubdirectory().FullName;
        Start(dir, "Continue ContinueGame\nLevel3 LoadScene 3\n");
        Assert.Contains("\nscene 3\n", Start(dir, "Continue ContinueGame\n"));
    }

    [Fact]
    public void QuitEndsTheGameInTheMenuAndInALevel()
    {
        Play("Quit QuitGame");
        Assert.True(Host.quit);
        // Start clears Host.quit, so the level part begins with a running game.
        Program.Start();
        Level();
        // Escape shows the pause menu, which holds the only Quit button in a level.
        Play("key Escape", "Quit QuitGame");
        Assert.True(Host.quit);
    }

    [Fact]
    public void TheChosenCharacterGivesThePlayerItsAnimatorController()
    {
        // The choice is saved in the menu and read when the level's components wake.
        Play("Character2 SetPlayerIndex 2");
        Level();
        Assert.Equal("Character2", Program.Find("Player").GetComponent<Animator>().runtimeAnimatorController.name);
    }

    [Fact]
    public void CoinsAreAddedAndShown()
    {
        // 5 + 2 = 7 coins, shown as 007.
        Play("AddCoins UpdateGameMoney 5", "AddCoins UpdateGameMoney 2");
        Assert.Equal("game currency:007", Text("Coins"));
    }

    [Fact]
    public void TextsFollowTheSavedLanguageAndEnglishWhenNoneIsSaved()
    {
        Assert.Equal("Trap Jump", Text("Title"));
        Play("Chinese SetLangChinese");
        Assert.Equal("陷阱跳跃", Text("Title"));
        Assert.Equal("通关进度:0/9", Text("Cleared"));
        Play("English SetLangEnglish");
        Assert.Equal("Trap Jump", Text("Title"));
        Level();
        // Because level 1 was entered before, ContinueGame now skips the level selection, as the
        // check on Host.scene shows.
        Play("key Escape", "MainMenu LoadScene 0", "Chinese SetLangChinese", "Continue ContinueGame");
        Assert.Equal(1, Host.scene);
        Play("frames 120", "touch Goal");
        Assert.Equal(new[] { "游戏时间:001", "死亡次数:0", "游戏帧率:120", "通关时间:001秒" }, new[] { "GameTime", "Deaths", "Fps", "ClearTime" }.Select(Text));
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void LayoutsZeroAndOneShowTheVirtualButtonsAndOthersTheFixedOnes(int layout, bool virtualButtons)
    {
        Play($"Layout RouletteSelect {layout}");
        Level();
        Assert.Equal(virtualButtons, Shown("VirtualButtons"));
        Assert.Equal(!virtualButtons, Shown("FixedButtons"));
    }

    [Fact]
    public void TheTrailTakesTheSavedColourOrTheDefault()
    {
        // "#FF8000" gives red 255/255 = 1, green 0x80 = 128/255 and blue 0. The second check is
        // the colour used when nothing is saved.
        var orange = new Color(1, 128 / 255f, 0);
        Assert.Equal(orange, Program.Find("Swatch1").GetComponent<Image>().color);
        Assert.Equal(new Color(160 / 255f, 238 / 255f, 225 / 255f), TrailingColor.GetColor());
        Play("Swatch1 SetTrailingColor");
        Assert.Equal(orange, TrailingColor.GetColor());
        Level();
        Assert.Equal(orange, Program.Find("Player").GetComponent<TrailRenderer>().startColor);
    }

    [Fact]
    public void TheHudShowsTimeAndDeathsAndStopsWhilePaused()
    {
        PlayerPrefs.SetInt(UiManager.die, 3);
        Level();
        Play("frames 120");
        Assert.Equal("Game Time:001", Text("GameTime"));
        Assert.Equal("Deaths:3", Text("Deaths"));
        // A paused game has timeScale 0, so every frame's deltaTime is 0 and the game time stays
        // put.
        Play("key Escape", "frames 240");
        Assert.Equal("Game Time:001", Text("GameTime"));
    }

    [Fact]
    public void PauseFreezesTimeAndContinueRunsIt()
    {
        Level();
        Play("key Escape");
        Assert.True(Shown("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        Play("Continue ContinueGame");
        Assert.False(Shown("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
        Play("PauseButton StopGame");
        Assert.True(Shown("PauseMenu"));
    }

    [Fact]
    public void RestartReloadsTheLevelAndSavesItToContinue()
    {
        Level();
        // Next loads scene 2. R then reloads it, which gives a new UiManager, and scene 2 is kept
        // under "scene".
        Play("touch Goal", "Next NextGame");
        var before = UiManager.Instance;
        Play("key R");
        Assert.NotSame(before, UiManager.Instance);
        Assert.Equal(2, Host.scene);
        Assert.Equal(2, PlayerPrefs.GetInt("scene"));
    }

    [Fact]
    public void MoveButtonsMoveThePlayerUntilReleased()
    {
        Level();
        Play("Right MoveButtonInput 1", "frames 60");
        Assert.InRange(Place("Player").position.x, 2, 3);
        Play("Right MoveButtonUp", "Left MoveButtonInput -1", "frames 120");
        Assert.InRange(Place("Player").position.x, -3, -2);
        Play("Left MoveButtonUp");
        Assert.Equal(0, Velocity.x);
    }

    [Fact]
    public void JumpWorksOnTheGroundOnly()
    {
        Level();
        // Without a contact, _isGround is false and the jump is ignored.
        Play("Jump ButtonJumpInput 1");
        Assert.Equal(0, Velocity.y);
        Play("touch Ground", "Jump ButtonJumpInput 1");
        Assert.True(Velocity.y > 0);
    }

    [Fact]
    public void ATrapKillsThePlayerAndNoCoinMeansNoRevive()
    {
        Level();
        // Revive sits in the hidden GameOverMenu, so Click refuses it.
        Assert.StartsWith("refused", Play("Revive RestPlayer"));
        Play("touch Trap");
        Assert.True(Shown("GameOverMenu"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt(UiManager.die));
        Play("key Escape", "Continue ContinueGame");
        // Even with the game-over menu shown, Revive stays refused when there is no coin.
        Assert.StartsWith("refused", Play("Revive RestPlayer"));
        Assert.True(Shown("GameOverMenu"));
    }

    [Fact]
    public void ReviveSpendsACoinAndPutsThePlayerBackOncePerRun()
    {
        Play("AddCoins UpdateGameMoney 2");
        Level();
        // The player walks right before dying, so being at (0, 1, 0) proves the reset. The coins
        // go from 2 to 1 and the revive count to 1.
        Play("Right MoveButtonInput 1", "frames 30", "Right MoveButtonUp", "touch Trap", "Revive RestPlayer");
        Assert.False(Shown("GameOverMenu"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new Vector3(0, 1, 0), Place("Player").position);
        Assert.Equal((1, 1), (StartManager.GetGameMoney(), UiManager.GetAdsCount()));
        Play("touch Trap");
        // After one revive, a second death leaves the Revive button disabled.
        Assert.False(Program.Find("Revive").GetComponent<Button>().interactable);
    }

    [Fact]
    public void VictoryShowsAndSavesTheClearTimeAndTheMenuCountsTheLevel()
    {
        // Level 9 is the last, so the Next button stays hidden after the win.
        Level(9);
        Play("frames 240", "touch Goal");
        Assert.Equal("Game Time:002second", Text("ClearTime"));
        Assert.False(Shown("Next"));
        Assert.Equal("002", PlayerPrefs.GetString(ChallengeInfo._key + 9));
        Assert.Equal(9, PlayerPrefs.GetInt("gameLevel"));
        Assert.InRange(PlayerPrefs.GetFloat(UiManager.gameTimeStr + 9), 1.9f, 2.1f);
        Play("MainMenu LoadScene 0");
        Assert.Equal("game record:1/9", Text("Cleared"));
    }

    [Fact]
    public void NextLoadsTheFollowingLevelAndMainMenuRunsTimeAgain()
    {
        Level();
        Play("touch Goal");
        Assert.False(Shown("MainMenu"));
        Play("Next NextGame");
        Assert.Equal(2, Host.scene);
        Play("key Escape", "MainMenu LoadScene 0");
        Assert.Equal(0, Host.scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheBoardGoesToBothPointsAndCarriesThePlayer()
    {
        Level();
        // The player starts at x 0. The board carries it through its 4-unit move from 2 to 6, so
        // it ends near 4. After leaving, it has no parent and stays there.
        Play("touch Ground", "touch MoveBoard", "frames 240");
        Assert.InRange(Place("MoveBoard").position.x, 5.9f, 6);
        Assert.Same(Place("MoveBoard"), Place("Player").parent);
        Assert.InRange(Place("Player").position.x, 3.9f, 4);
        Play("leave MoveBoard", "frames 240");
        Assert.InRange(Place("MoveBoard").position.x, 2, 2.1f);
        Assert.Null(Place("Player").parent);
    }

    [Fact]
    public void MoveTrapSlidesItsObjectToThePoint()
    {
        Level();
        Play("touch MoveTrap", "frames 120");
        Assert.Equal(Place("SpikesPoint").position, Place("Spikes").position);
    }

    [Fact]
    public void TriggerTrapFiresOneMovingBulletThatKills()
    {
        Level();
        // The trap destroys itself after firing, so touching it again fires no second bullet.
        Play("touch TriggerTrap", "frames 60");
        var bullet = Assert.Single(Host.objects, o => o.name == "Bullet(Clone)");
        Assert.InRange(bullet.transform.position.x, 9.9f, 10);
        Assert.DoesNotContain(Host.objects, o => o.name == "TriggerTrap");
        // The clone is a trigger, so touching it runs Bullet's OnTriggerEnter2D, which kills the
        // tagged player.
        Play("touch Bullet(Clone)");
        Assert.True(Shown("GameOverMenu"));
    }

    [Fact]
    public void SpeedTrapShowsItsSpriteOnTouch()
    {
        Level();
        var sprite = Program.Find("SpeedTrap").GetComponent<SpriteRenderer>();
        Assert.False(sprite.enabled);
        Play("touch SpeedTrap");
        Assert.True(sprite.enabled);
    }

    [Theory]
    [InlineData(60, 0, 0.51f, 1)]
    [InlineData(45, 1, 1, 0)]
    [InlineData(30, 1, 0, 0)]
    public void FpsShowsTheFrameRateColouredByRange(int rate, float r, float g, float b)
    {
        // Host.Frame steps time by 1/rate. The text colour comes out blue-green at 60, yellow at
        // 45 and red at 30.
        Application.targetFrameRate = rate;
        Play("frames 100");
        Assert.Equal($"FPS:{rate:000}", Text("Fps"));
        Assert.Equal(new Color(r, g, b), Program.Find("Fps").GetComponent<Text>().color);
    }

    [Fact]
    public void UiAnimationSlidesBackToItsPlace()
    {
        // Progress starts shifted by its width and height, (4, 2), and slides back to where it was
        // built.
        Assert.Equal(new Vector3(4, 2, 0), Place("Progress").position);
        // An object made mid-test is woken and started by the next frame's Begin.
        var fromLeft = new GameObject("FromLeft").AddComponent<UiAnimation>();
        fromLeft.width = -4;
        fromLeft.animationTime = 0.5f;
        Play("frames 30");
        Assert.InRange(Place("Progress").position.x, 1, 3);
        Play("frames 40");
        Assert.Equal(new Vector3(0, 0, 0), Place("Progress").position);
        Assert.Equal(new Vector3(0, 0, 0), fromLeft.transform.position);
    }

    [Fact]
    public void SceneAnimationHidesAndShowsItsObject()
    {
        Play("SceneAnimation Stop");
        Assert.False(Shown("Banner"));
        Play("SceneAnimation Enable");
        Assert.True(Shown("Banner"));
    }

    [Fact]
    public void JumpEffectExitHidesItsPanel()
    {
        Play("JumpPanel Exit");
        Assert.False(Shown("JumpPanel"));
    }

    /// <summary>
    /// Starts the game as the README says, in its own process, and returns all it printed.
    /// </summary>
    private static string Start(string dir, string input)
    {
        // Running the built assembly with dotnet in its own working directory keeps its
        // PlayerPrefs.txt apart from the tests' files.
        var info = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location) { WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true };
        using var game = Process.Start(info);
        game.StandardInput.Write(input);
        // Closing standard input makes ReadLine return null, which ends Main's loop after the
        // given commands.
        game.StandardInput.Close();
        return game.StandardOutput.ReadToEnd();
    }
}
