// The host's part, which Unity plays in the real game: builds the scene, runs frames, delivers keys and contacts.
using System;
using TMPro;
using UnityEngine;

// Build resets the stub engine and the scripts' static flags, then returns the GameLogic whose
// fields the status lines below read after every command.
var game = Scene.Build();
for (string line; (line = Console.ReadLine()) != null;)
{
    // The line is split on single spaces, so "hit Player1 floor" gives three words; a command with
    // a word missing throws IndexOutOfRangeException, and its message is printed below.
    var words = line.Split(' ');
    try
    {
        switch (words[0])
        {
            // Hold marks a press only when the key wasn't already held, so GetKeyDown sees one
            // press per hold, and only until the end of the next frame.
            case "hold": Input.Hold(words[1]); break;
            case "release": Input.Release(words[1]); break;
            // int.Parse throws on a non-number; zero or a negative count runs no frame, and
            // "frames 3" runs three.
            case "frames": for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame(); break;
            // The command word is passed on as the contact kind; an unknown object name throws
            // before any message is sent.
            case "hit": case "enter": case "exit": Scene.Contact(words[0], words[1], words[2]); break;
            // Substring(5) keeps everything after "type ", spaces included. A bare "type" is only
            // four characters long, so it throws. The stub input field raises no change event, so
            // the handler is called here.
            case "type": game.levelSelectText.text = line.Substring(5); game.onLevelSelectChanged(); break;
            case "show":
                // Unlike Scene.Find, this also searches inactive objects and takes the match added
                // last; each level's prefab copy is built before its live copy, so "show brick"
                // gives the live brick.
                var shown = GameObject.scene.FindLast(g => g.name == words[1]) ?? throw new ArgumentException("no object named " + words[1]);
                Console.WriteLine($"{shown.name} at {Scene.Text(shown.transform.position)} rotation {Scene.Text(shown.transform.localEulerAngles)} active {shown.activeInHierarchy}");
                break;
            default: throw new ArgumentException("unknown command: " + line);
        }
        Console.WriteLine($"{game.levelText.text}, camera x {game.cam.transform.position.x}, menu shown {game.mainMenu.activeSelf}, timeScale {Time.timeScale}");
        // dynamic lets the same field names be read from both player scripts; brickbreak is read
        // only for p1Logic, as only player 1 is given that source.
        foreach (dynamic p in new MonoBehaviour[] { game.p1.GetComponent<p1Logic>(), game.p2.GetComponent<p2Logic>() })
            Console.WriteLine($"{p.gameObject.name} at {Scene.Text(p.transform.position)} velocity {Scene.Text(p.playerRB.velocity)} canJump {p.canJump} walking "
                + $"{p.walkingAnimator.GetBool("walking")} jump played {p.jump.isPlaying}" + (p is p1Logic ? $" brickbreak played {p.brickbreak.isPlaying}" : ""));
    }
    catch (Exception e)
    {
        // Errors from parsing, lookups or Contact print their message and the loop goes on;
        // exceptions thrown inside scripts are already caught and logged by the stub's Call.
        Console.WriteLine(e.Message);
    }
}

public static class Scene
{
    // A new game: the scripts' static state reset, and the scene, which can't be had, built in code.
    public static GameLogic Build()
    {
        Engine.NewScene();
        // These flags are static, so they outlive NewScene; a second Build in one process, as each
        // test does, would otherwise start with the last game's values.
        p1Logic.atDoor = p2Logic.atDoor = level7Key.pickedUp = false;
        var game = Make("GameLogic").AddComponent<GameLogic>();
        game.cam = Make("Main Camera", null, 0f, 0f, -15f).AddComponent<Camera>();
        game.mainMenu = Make("mainMenu");
        game.mainMenu.SetActive(false);
        game.levelSelectText = Make("levelSelect", game.mainMenu).AddComponent<TMP_InputField>();
        game.levelText = Make("levelText").AddComponent<TMP_Text>();
        game.levelText.SetText("Level: 1");
        // The players start at (-3, 1) and (3, 1), the same offsets as Level1's spawn points, and
        // Level1 sits at x 0.
        game.p1 = Player(Make("Player1", null, -3f, 1f).AddComponent<p1Logic>(), game);
        game.p2 = Player(Make("Player2", null, 3f, 1f).AddComponent<p2Logic>(), game);
        // This is a second AudioSource on player 1; GetComponent<AudioSource> would return the
        // jump source, which was added first, so the field is set directly.
        game.p1.GetComponent<p1Logic>().brickbreak = game.p1.AddComponent<AudioSource>();
        var prefabs = Make("prefabs");
        // Everything under this inactive parent is inactive in hierarchy, so Frame runs none of
        // its scripts and GameObject.Find can't see it.
        prefabs.SetActive(false);
        game.levelsPrefab = new GameObject[7];
        for (int n = 1; n <= 7; n++)
        {
            // Each level is built twice: a hidden copy kept in levelsPrefab, then a live copy in
            // the scene at the same position.
            game.levelsPrefab[n - 1] = Level(n, prefabs, game.p2);
            Level(n, null, game.p2);
        }
        return game;
    }

    static GameObject Level(int n, GameObject parent, GameObject player2)
    {
        // Levels sit 25 units apart on x: Level3 is at 50, so its p2SpawnLvl3 lies at world (53,
        // 1).
        var level = Make("Level" + n, parent, 25f * (n - 1));
        Make("p1SpawnLvl" + n, level, -3f, 1f);
        Make("p2SpawnLvl" + n, level, 3f, 1f);
        Make("p1Door", level, -10f, 1f);
        Make("p2Door", level, 10f, 1f);
        Make("floor", level).tag = "floor";
        // Only Level1 gets the brick, plate, spike, cannon ball and death object, and only Level7
        // gets the key and door.
        if (n == 1)
        {
            Make("brick", level, 0f, 4f).AddComponent<Brick>();
            var spikeThings = Make("pressurePlate", level, 6f).AddComponent<SpikeThings>();
            spikeThings.pressurePlate = spikeThings.gameObject;
            spikeThings.spike = Make("spike", level, 6f, 8f);
            var cannonBall = Make("cannonBall", level, -6f, 2f);
            cannonBall.AddComponent<Rigidbody2D>();
            cannonBall.AddComponent<CannonBall>();
            Make("deathObject", level, 0f, -4f).tag = "death";
        }
        if (n == 7)
        {
            var key = Make("level7Key", level, 0f, 4f).AddComponent<level7Key>();
            key.key = key.gameObject.AddComponent<Rigidbody2D>();
            key.player2 = player2;
            Make("level7Door", level, 8f, 2f).AddComponent<level7Door>();
        }
        return level;
    }

    static GameObject Player(dynamic logic, GameLogic game)
    {
        GameObject player = logic.gameObject;
        logic.playerRB = player.AddComponent<Rigidbody2D>();
        logic.playerObject = Make(player.name + "Model", player);
        logic.walkingAnimator = ((GameObject)logic.playerObject).AddComponent<Animator>();
        logic.playerHead = Make(player.name + "Head", player, 0f, 1f);
        logic.jump = player.AddComponent<AudioSource>();
        logic.gameLogicScript = game;
        return player;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        var made = new GameObject(name);
        made.AddComponent<Collider2D>();
        // Setting the parent keeps the world position, the origin here, so the local position is
        // set afterwards to place the object relative to its parent.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    // A contact (hit, enter or exit) of two active objects, reported to each.
    public static void Contact(string kind, string a, string b)
    {
        GameObject first = Find(a), second = Find(b);
        foreach (var (to, other) in new[] { (first, second), (second, first) })
            foreach (var message in kind == "hit" ? new[] { "OnCollisionEnter2D" } : kind == "enter" ? new[] { "OnTriggerEnter2D", "OnTriggerStay2D" } : new[] { "OnTriggerExit2D" })
                to.SendMessage(message, kind == "hit" ? new Collision2D { gameObject = other } : other.GetComponent<Collider2D>());
    }

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);
    public static string Text(Vector3 v) => $"({v.x:0.##}, {v.y:0.##})";
}
