// The example host: it does Unity's part for the game's scripts. It builds the start menu (scene 0) and
// the levels (scenes 1-9) out of the game's classes, runs frames, and plays the commands typed on
// standard input: clicks, keys, contacts and frames, each followed by the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All game state is static, in Host and the game's Instance fields and in _triggers. Start must
/// therefore run before Do, and calling Start again in the same process begins a fresh game.
/// </summary>
public static class Program
{
    /// <summary>
    /// Trigger colliders the player is touching now. Each frame of Do sends OnTriggerStay2D to each
    /// of them. A collider is listed once per touch, so touching it twice makes it get Stay twice a
    /// frame until it is left twice.
    /// </summary>
    private static readonly List<Collider2D> _triggers = new List<Collider2D>();

    public static void Main()
    {
        // Scene 0 is built, woken and started inside Start, so the first screen printed already
        // shows the menu before any input is read.
        Start();
        Console.WriteLine(Screen());
        string line;
        // Host.quit is checked before each read, so a Quit click stops the program after its own
        // screen is printed. End of input also ends the loop.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            // A failing command prints only the exception's message. It prints no screen and runs
            // no frame, because the exception leaves Do before its frame loop. The next line is
            // still read.
            try
            {
                Console.WriteLine(Do(line));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }

    /// <summary>
    /// Starts the game as Unity does: time running and the start menu loaded.
    /// </summary>
    public static void Start()
    {
        // Pausing, dying and winning can leave timeScale at 0. It is static, so a new Start in the
        // same process would otherwise begin with time frozen.
        Time.timeScale = 1;
        Host.quit = false;
        // Contacts from an earlier game point at objects of a scene that Load drops.
        _triggers.Clear();
        // buildScene is set before Load(0) because Load calls it. Index 0 builds the menu and
        // every other index builds the same level, so LoadScene 10 would also give a level.
        Host.buildScene = i =>
        {
            if (i == 0) Menu();
            else Level();
        };
        Host.Load(0);
    }

    /// <summary>
    /// Plays one command, then one frame (or n for "frames n"), and returns what the screen shows.
    /// </summary>
    public static string Do(string line)
    {
        // With RemoveEmptyEntries, runs of spaces give no empty words. An empty line gives no
        // words at all, so w[0] throws and Main prints the message.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var frames = 1;
        var message = "";
        // A first word that is not one of these cases is taken as an object name, as in "Continue
        // ContinueGame" or "Level3 LoadScene 3".
        switch (w[0])
        {
            case "frames":
                // "frames 0" runs no frame and just prints the screen.
                frames = int.Parse(w[1]);
                break;
            case "key":
                // Press only queues the key. Host.Frame moves the queue into the keys that
                // GetKeyDown sees, so the frame run just below is the one that sees it.
                Host.Press(Enum.Parse<KeyCode>(w[1]));
                break;
            case "touch":
            case "leave":
                // An object without a Collider2D gives null here, and Contact then throws on
                // other.isTrigger.
                Contact(w[0] == "touch", Find(w[1]).GetComponent<Collider2D>());
                break;
            default:
                message = Click(w);
                break;
        }
        // The loop stops at once when a frame sets Host.quit. For example, "frames 100" whose
        // first frame quits runs no more frames.
        for (var i = 0; i < frames && !Host.quit; i++)
        {
            // Destroy removes an object from Host.objects. Its triggers are dropped before the
            // Stay messages, so a fired or destroyed trap gets none after that.
            _triggers.RemoveAll(t => !Host.objects.Contains(t.gameObject));
            foreach (var t in _triggers.ToList())
            {
                // Stay messages go out before Host.Frame, so they come ahead of this frame's
                // Update calls.
                Send(t, "OnTriggerStay2D");
            }
            Host.Frame();
        }
        // A refusal or "no method" line comes before the scene header of the screen.
        return message + Screen();
    }

    /// <summary>
    /// The object of that name, the one active in the hierarchy first.
    /// </summary>
    public static GameObject Find(string name)
    {
        // false sorts before true, so active objects come first. OrderBy is stable, so among
        // equals the one created first wins. In a level, "Restart" lives in both PauseMenu and
        // GameOverMenu, and the one shown is picked. If both or neither are shown, PauseMenu's is
        // picked.
        return Host.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault() ??
               throw new ArgumentException("no object " + name);
    }

    /// <summary>
    /// A click calls the method on the object's own component, or else on the scene's component that has it.
    /// </summary>
    private static string Click(string[] w)
    {
        var o = Find(w[0]);
        // `?.interactable == false` is false when there is no Button. An active object without a
        // Button is therefore clickable.
        if (!o.activeInHierarchy || o.GetComponent<Button>()?.interactable == false)
        {
            return "refused: " + w[0] + " is hidden or not interactable\n";
        }
        // The clicked object's components are searched first, then the components of every object
        // in the scene, inactive ones included. A button with no script of its own, such as
        // Continue, thus reaches a method on StartManager.
        foreach (var c in o.GetComponents<MonoBehaviour>().Concat(Host.objects.SelectMany(g => g.GetComponents<MonoBehaviour>())))
        {
            // DeclaredOnly matches only methods declared by the component's own class, not
            // inherited ones. Public|Instance leaves out private Unity messages such as Update.
            var m = c.GetType().GetMethod(w[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (m != null)
            {
                // Every parameter gets the third word, converted to its type with invariant
                // culture, so "0.5" reads with a dot. Extra words are ignored for a method without
                // parameters. A method with parameters but no third word throws when ToArray runs.
                var args = m.GetParameters().Select(p => Convert.ChangeType(w[2], p.ParameterType, CultureInfo.InvariantCulture));
                // DoNotWrapExceptions lets Main print the game's own exception message rather than
                // a TargetInvocationException.
                m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args.ToArray(), null);
                return "";
            }
        }
        return "no method " + w[1] + "\n";
    }

    /// <summary>
    /// Stands in for physics: the player starts or stops touching the collider.
    /// </summary>
    private static void Contact(bool touch, Collider2D other)
    {
        // A solid collider gets enter and exit both ways. A trigger gets Enter once on touch and
        // Stay every frame from Do. On leave it is only taken off the list, so no OnTriggerExit2D
        // is sent.
        if (!other.isTrigger)
        {
            Send(other, touch ? "OnCollisionEnter2D" : "OnCollisionExit2D");
        }
        else if (!touch)
        {
            _triggers.Remove(other);
        }
        else
        {
            Send(other, "OnTriggerEnter2D");
            _triggers.Add(other);
        }
    }

    /// <summary>
    /// Sends the contact to the player first, then to the object, each with the other's collider.
    /// </summary>
    private static void Send(Collider2D other, string message)
    {
        // FindObjectOfType searches only objects active in the hierarchy, so a contact with no
        // active Player throws here.
        var player = UnityEngine.Object.FindObjectOfType<Player>().GetComponent<Collider2D>();
        // The kind of other decides both messages. Trigger messages pass the other Collider2D, and
        // collision messages pass a new Collision2D holding it.
        player.gameObject.SendMessage(message, other.isTrigger ? other : new Collision2D { collider = other });
        other.gameObject.SendMessage(message, other.isTrigger ? player : new Collision2D { collider = player });
    }

    /// <summary>
    /// The scene and each object active in the hierarchy, with what it shows.
    /// </summary>
    public static string Screen()
    {
        // A player line looks like "Player at (0.00, 1.00, 0.00) velocity (0.00, 0.00, 0.00)
        // parent none animator Character0". A text line looks like "Title "Trap Jump" RGBA(0.000,
        // 0.000, 0.000, 1.000)".
        var s = new StringBuilder("scene " + Host.scene + "\n");
        foreach (var o in Host.objects.Where(o => o.activeInHierarchy))
        {
            var text = o.GetComponent<Text>();
            // A Text object shows its text and colour instead of its position.
            s.Append(o.name + (text != null ? " \"" + text.text + "\" " + text.color : " at " + o.transform.position));
            if (o.GetComponent<Image>() is Image image) s.Append(" image " + image.color);
            if (o.GetComponent<Button>()?.interactable == false) s.Append(" not interactable");
            if (o.GetComponent<SpriteRenderer>()?.enabled == false) s.Append(" hidden");
            if (o.GetComponent<TrailRenderer>() is TrailRenderer trail) s.Append(" trail " + trail.startColor);
            if (o.GetComponent<Player>() != null)
            {
                // A player is expected to carry a Rigidbody2D and an Animator. With no controller,
                // the animator name prints empty.
                s.Append(" velocity " + o.GetComponent<Rigidbody2D>().velocity + " parent " + (o.transform.parent?.gameObject.name ?? "none") +
                         " animator " + o.GetComponent<Animator>().runtimeAnimatorController?.name);
            }
            s.Append('\n');
        }
        return s.ToString();
    }

    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates. The Transform
    /// stores them as an offset from the parent and keeps that offset when the parent moves.
    /// </summary>
    private static GameObject New(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, y, 0);
        o.SetActive(active);
        return o;
    }

    private static GameObject NewButton(string name, GameObject parent = null)
    {
        var o = New(name, parent);
        o.AddComponent<Button>();
        return o;
    }

    private static Text NewText(string name, GameObject parent = null)
    {
        return New(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// Bodies have no parent. The trigger flag decides which path Contact takes for them.
    /// </summary>
    private static GameObject NewBody(string name, float x, float y, bool trigger)
    {
        var o = New(name, null, x, y);
        o.AddComponent<Collider2D>().isTrigger = trigger;
        return o;
    }

    private static void NewFps()
    {
        var text = NewText("Fps");
        text.gameObject.AddComponent<FpsUi>().fps = text;
    }

    /// <summary>
    /// Scene 0, the start menu.
    /// </summary>
    private static void Menu()
    {
        // The fields are filled inside buildScene, before Load's Begin wakes the components, so
        // StartManager's Awake and Start already see them.
        var start = New("StartManager").AddComponent<StartManager>();
        start.gameMenu = New("GameMenu");
        foreach (var name in new[] { "Continue", "AddCoins", "Chinese", "English", "Layout", "Character0", "Character1", "Character2", "Quit" })
        {
            NewButton(name, start.gameMenu);
        }
        // The level buttons start hidden. Clicking one while hidden is refused, so ContinueGame
        // has to show them first.
        start.gameOption = New("LevelSelect", active: false);
        // One button per level, Level1 to LevelN, for the N levels that UiManager.count gives.
        for (var i = 1; i <= UiManager.count; i++)
        {
            NewButton("Level" + i, start.gameOption);
        }
        start.exemptMenu = New("ExemptMenu", active: false);
        var progress = New("Progress");
        var slide = progress.AddComponent<UiAnimation>();
        slide.width = 4;
        slide.height = 2;
        slide.animationTime = 0.5f;
        start.gameInfo = NewText("Cleared", progress);
        start.gameTime = NewText("TotalTime", progress);
        start.gameDie = NewText("Deaths", progress);
        start.gameRestText = NewText("Revives", progress);
        start.gameMoneyText = NewText("Coins", progress);
        start.version = NewText("Version", progress);
        var title = NewText("Title").gameObject.AddComponent<Lang>();
        title.chinese = "陷阱跳跃";
        title.english = "Trap Jump";
        foreach (var (name, color) in new[] { ("Swatch1", "#FF8000"), ("Swatch2", "#8040FF") })
        {
            var swatch = New(name);
            swatch.AddComponent<Image>();
            swatch.AddComponent<TrailingColor>().colorStr = color;
        }
        New("SceneAnimation").AddComponent<SceneAnimation>().text = NewText("Banner").gameObject;
        New("JumpPanel").AddComponent<JumpEffect>();
        NewFps();
    }

    /// <summary>
    /// Scenes 1-9, the levels, all of one layout.
    /// </summary>
    private static void Level()
    {
        // Every level has the same objects, so the level number reaches the game only through the
        // scene index.
        var ui = New("UiManager").AddComponent<UiManager>();
        ui.menuButton = NewButton("PauseButton");
        ui.menu = New("PauseMenu");
        foreach (var name in new[] { "Continue", "Restart", "MainMenu", "Quit" })
        {
            NewButton(name, ui.menu);
        }
        ui.gameOverMenu = New("GameOverMenu", active: false);
        ui.adsButton = NewButton("Revive", ui.gameOverMenu).GetComponent<Button>();
        NewButton("Restart", ui.gameOverMenu);
        NewButton("MainMenu", ui.gameOverMenu);
        ui.gameVictoryMenu = New("VictoryMenu", active: false);
        ui.gameVictoryText = NewText("ClearTime", ui.gameVictoryMenu);
        ui.nextButton = NewButton("Next", ui.gameVictoryMenu);
        ui.mainMenuButton = NewButton("MainMenu", ui.gameVictoryMenu);
        ui.mainMenuButton.SetActive(false);
        ui.virtualButton = New("VirtualButtons");
        ui.fixedButton = New("FixedButtons");
        // Both pads get the same three names. Find prefers the active one, so clicks on Left,
        // Right or Jump hit the pad that is shown.
        foreach (var pad in new[] { ui.virtualButton, ui.fixedButton })
        {
            NewButton("Left", pad);
            NewButton("Right", pad);
            NewButton("Jump", pad);
        }
        ui.gameTimeText = NewText("GameTime");
        ui.gameOverText = NewText("Deaths");

        var player = NewBody("Player", 0, 1, false);
        // Bullet looks for this tag to find the player. Player looks for the goal's tag in its
        // OnTriggerEnter2D.
        player.tag = "人物";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<TrailRenderer>();
        // Components wake and start in the order they are added, so SwitchPlayer's Awake and Start
        // run before Player's.
        var characters = player.AddComponent<SwitchPlayer>();
        characters.players = new List<GameObject>();
        for (var i = 0; i < 3; i++)
        {
            // The characters stay hidden. Each carries an Animator whose controller is named after
            // it, which shows on the player line of the screen.
            var character = New("Character" + i, active: false);
            character.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "Character" + i };
            characters.players.Add(character);
        }
        player.AddComponent<Player>();
        New("ChallengeInfo").AddComponent<ChallengeInfo>();
        // Ground is solid, so "touch Ground" sends Player OnCollisionEnter2D. That sets the flag
        // that ButtonJumpInput checks.
        NewBody("Ground", 0, 0, false);
        NewBody("Trap", 3, 1, true).AddComponent<Trap>();

        // Under the inactive Prefabs, the template is never active in the hierarchy, so it gets no
        // Awake, Update or contacts. A clone made by Instantiate here gets no parent and is live.
        var bullet = NewBody("Bullet", 0, 0, true);
        bullet.transform.parent = New("Prefabs", active: false).transform;
        bullet.AddComponent<Bullet>().speed = -4;
        var triggerTrap = NewBody("TriggerTrap", 8, 1, true).AddComponent<TriggerTrap>();
        triggerTrap.pointTf = New("BulletPoint", null, 12, 1).transform;
        triggerTrap.obj = bullet;
        triggerTrap.isMove = true;

        // The spikes start 4 units above their point: y 5 against y 1.
        var moveTrap = NewBody("MoveTrap", 14, 1, true).AddComponent<MoveTrap>();
        moveTrap.obj = New("Spikes", null, 14, 5).transform;
        moveTrap.point = New("SpikesPoint", null, 14, 1).transform;
        moveTrap.moveSpeed = 4;

        // The board spans 4 units along x, from 2 to 6, at height 3.
        var board = NewBody("MoveBoard", 2, 3, false).AddComponent<MoveBoard>();
        board.pointA = New("PointA", null, 2, 3).transform;
        board.pointB = New("PointB", null, 6, 3).transform;
        board.speed = 2;

        // The sprite starts disabled, and the screen marks it "hidden" until the trap shows it.
        var speedTrap = NewBody("SpeedTrap", 16, 1, true);
        speedTrap.AddComponent<SpriteRenderer>().enabled = false;
        speedTrap.AddComponent<SpeedTrap>();
        NewBody("Goal", 20, 1, true).tag = "终点";
        NewFps();
    }
}
