/*
 * Each test gets a new game from the field initializer, since xUnit makes a new class instance per
 * test, and drives it frame by frame through the stub engine at 0.02 s of game time per frame.
 * Press holds a key for some frames and then releases it, so GetKeyDown is true on the first frame
 * only, and a later Press of the same key counts as a new press. Contacts go through
 * Scene.Contact, and the asserts read the scripts' public fields, the camera and the level text.
 */
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time; each plays a new game of the example's scene.
public class GameTests
{
    readonly GameLogic game = Scene.Build();
    p1Logic p1 => game.p1.GetComponent<p1Logic>();
    p2Logic p2 => game.p2.GetComponent<p2Logic>();

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    static void Press(string key, int frames = 1)
    {
        Input.Hold(key);
        Frames(frames);
        Input.Release(key);
    }

    void SelectLevel(string text)
    {
        game.levelSelectText.text = text;
        game.onLevelSelectChanged();
        Frames(2);
    }

    static void Hit(string a, string b) => Scene.Contact("hit", a, b);
    /// <summary>
    /// GameObject.Find sees only active objects, so this returns the live level's spawn, never the
    /// prefab copy's.
    /// </summary>
    static Vector3 Spawn(string name) => GameObject.Find(name).transform.position;

    [Fact]
    public void Player1WalksWithFrictionAndJumpsOnceFromTheFloor()
    {
        // 100 frames are two seconds of game time; the test expects the x velocity to settle at -8
        // for right and 8 for left.
        Press("right", 100);
        Assert.Equal(-8f, p1.playerRB.velocity.x, 0.01f);
        Assert.Equal((true, 90f), (p1.walkingAnimator.GetBool("walking"), p1.playerObject.transform.localEulerAngles.y));
        Press("left", 100);
        Assert.Equal(8f, p1.playerRB.velocity.x, 0.01f);
        // The floor contact comes first because a jump is expected only after it; the next Press
        // of up, with no new contact, is expected to give none.
        Hit("Player1", "floor");
        Press("up", 2);
        Assert.Equal((7f, -30f, true), (p1.playerRB.velocity.y, p1.playerHead.transform.localEulerAngles.x, p1.jump.isPlaying));
        p1.playerRB.velocity = new Vector2();
        Press("up", 2);
        Assert.Equal(0f, p1.playerRB.velocity.y);
        // One frame is expected to bring (20, 20) down to (10, 7).
        p1.playerRB.velocity = new Vector2(20f, 20f);
        Frames(1);
        Assert.Equal((10f, 7f), (p1.playerRB.velocity.x, p1.playerRB.velocity.y));
    }

    [Fact]
    public void Player2WalksAndJumpsAgainAfterTouchingPlayer1()
    {
        Press("d", 10);
        Assert.True(p2.playerRB.velocity.x < -0.5f);
        Press("a", 30);
        Assert.True(p2.walkingAnimator.GetBool("walking") && p2.playerRB.velocity.x > 0.5f);
        Hit("Player2", "Player1");
        Press("w", 2);
        Assert.Equal((7f, true), (p2.playerRB.velocity.y, p2.jump.isPlaying));
    }

    [Fact]
    public void Player1BreaksTheBrick()
    {
        var brick = GameObject.Find("brick");
        Hit("Player1", "brick");
        Assert.Equal((false, true), (brick.activeSelf, p1.brickbreak.isPlaying));
    }

    [Fact]
    public void BothPlayersAtTheirDoorsGoToTheNextLevel()
    {
        Scene.Contact("enter", "Player1", "p1Door");
        Frames(1);
        Assert.Equal("Level: 1", game.levelText.text);
        Scene.Contact("enter", "Player2", "p2Door");
        Frames(1);
        // The camera is expected at 25, which is Level2's x offset, 25 × (2 − 1).
        Assert.Equal(("Level: 2", 25f), (game.levelText.text, game.cam.transform.position.x));
        // That spawn lies at world (28, 1).
        Assert.Equal(Spawn("p2SpawnLvl2"), game.p2.transform.position);
    }

    [Fact]
    public void DeathOrRRebuildsTheLevelAndRespawns()
    {
        // The three resets run in turn on the same game, each after the brick is broken again.
        foreach (var reset in new System.Action[] { () => Hit("Player1", "deathObject"),
            () => Hit("Player2", "deathObject"), () => Press("r") })
        {
            Hit("Player1", "brick");
            // Both players are moved off their spawns so that the respawn shows in their
            // positions.
            game.p1.transform.position = game.p2.transform.position = new Vector3(50f, 50f, 0f);
            var level = GameObject.Find("Level1");
            reset();
            // A brick found by GameObject.Find must be active, so this shows the rebuilt level
            // brought it back.
            Assert.Equal("Level1", GameObject.Find("brick").transform.parent.gameObject.name);
            Assert.NotSame(level, GameObject.Find("Level1"));
            Assert.Equal(Spawn("p1SpawnLvl1"), game.p1.transform.position);
            Assert.Equal(Spawn("p2SpawnLvl1"), game.p2.transform.position);
        }
    }

    [Fact]
    public void EscapeShowsTheMenuAndPausesTheGame()
    {
        // The cursor is locked first, so the assert shows that escape set it to None.
        Cursor.lockState = CursorLockMode.Locked;
        Press("escape");
        Assert.Equal((true, 0f, CursorLockMode.None), (game.mainMenu.activeSelf, Time.timeScale, Cursor.lockState));
        var before = game.p1.transform.position;
        Press("right", 20);
        // With the time scale at 0 the stub skips FixedUpdate and the body steps, and deltaTime is
        // 0, so nothing is expected to move.
        Assert.Equal(before, game.p1.transform.position);
        Press("escape");
        Assert.Equal((false, 1f), (game.mainMenu.activeSelf, Time.timeScale));
    }

    [Fact]
    public void LevelSelectGoesToTheTypedLevelOnly()
    {
        Press("escape");
        // Text that isn't a level number is expected to leave the menu open and the level
        // unchanged.
        SelectLevel("abc");
        Assert.Equal((true, "Level: 1"), (game.mainMenu.activeSelf, game.levelText.text));
        SelectLevel("7");
        Assert.Equal((false, 1f, "Level: 7"), (game.mainMenu.activeSelf, Time.timeScale, game.levelText.text));
        Assert.Equal(Spawn("p1SpawnLvl7"), game.p1.transform.position);
    }

    [Fact]
    public void PressurePlateLowersTheSpikeSixTimesOnce()
    {
        var spike = GameObject.Find("spike").transform;
        float top = spike.localPosition.y;
        Hit("pressurePlate", "Player1");
        // 20 frames are 0.4 s, and 10 more make 0.6 s; the spike is expected one unit down, then
        // two.
        Frames(20);
        Assert.Equal(top - 1f, spike.localPosition.y);
        Frames(10);
        Assert.Equal(top - 2f, spike.localPosition.y);
        // A second contact while the spike is lowering is expected not to restart it: after 300
        // more frames it is six units down in all.
        Hit("pressurePlate", "Player1");
        Frames(300);
        Assert.Equal(top - 6f, spike.localPosition.y);
    }

    [Fact]
    public void CannonBallGoesBackUpAndFalls()
    {
        var ball = GameObject.Find("cannonBall").GetComponent<Rigidbody2D>();
        Hit("cannonBall", "floor");
        // This is checked straight after the hit, with no frame run.
        Assert.Equal((5f, 0f, -5f), (ball.transform.position.y, ball.velocity.x, ball.velocity.y));
    }

    [Fact]
    public void Level7KeyRidesOnPlayer2AndOpensTheDoor()
    {
        SelectLevel("7");
        var door = GameObject.Find("level7Door");
        var key = GameObject.Find("level7Key");
        Hit("Player2", "level7Door");
        // Without the key, the door is expected to stay active.
        Assert.True(door.activeSelf);
        Scene.Contact("enter", "Player2", "level7Key");
        Frames(1);
        // One frame after the trigger, the key is expected three units above player 2.
        Assert.Equal(game.p2.transform.position + new Vector3(0f, 3f, 0f), key.transform.position);
        Hit("Player2", "level7Door");
        Assert.Equal((false, false), (door.activeSelf, key.activeSelf));
    }
}
