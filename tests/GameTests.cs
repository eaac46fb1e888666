using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR;
using Xunit;

/// <summary>
/// Plays the example's arcade scene through the engine stand-in's frames, gaze and trigger.
/// </summary>
public class GameTests
{
    private readonly Arcade arcade;

    private GameManager Game => GameManager.instance;

    public GameTests()
    {
        // Saved settings live in a static dictionary that outlasts each test, so without this a
        // stored record or scene name would carry into the next test; the first game in
        // ThirdErrorEndsTheGameWithRecordOrNormalEnding expects its single point to show the
        // record canvas.
        PlayerPrefs.DeleteAll();
        // Fixing the seed makes whatever the game draws from UnityEngine.Random repeat from run to
        // run.
        Random.InitState(7);
        arcade = new Arcade();
    }

    private void StartGame()
    {
        arcade.Look("Start");
        arcade.Click();
        // Four seconds covers the steps 3, 2, 1 and COMIENZA!, one second each as
        // StartButtonCountsDownToPlay checks, leaving the game in PLAY.
        arcade.Wait(4);
    }

    private Mole RaisedMole()
    {
        // Steps one frame at a time and returns the first mole in the list that is ACTIVE once any
        // is.
        while (!arcade.moles.Any(m => m.currentState == MoleState.ACTIVE))
        {
            arcade.Wait(Arcade.FrameTime);
        }
        return arcade.moles.First(m => m.currentState == MoleState.ACTIVE);
    }

    // Long enough for a swing to land or time out and for the hammer to come back.
    private void Swing(string name)
    {
        arcade.Look(name);
        arcade.Click();
        arcade.Wait(1.5f);
    }

    private void Pick(string name, float seconds)
    {
        arcade.Look(name);
        // No trigger press: only the held gaze acts, which is enough for Shuffle and the cups but
        // not for Start.
        arcade.Wait(seconds);
    }

    [Fact]
    public void StartButtonCountsDownToPlay()
    {
        arcade.Look("Start");
        arcade.Click();

        foreach (string text in new[] { "3", "2", "1", "COMIENZA!" })
        {
            Assert.Equal(GameState.COUNTDOWN, Game.currentState);
            Assert.Equal(text, Game.counter.text);
            arcade.Wait(1);
        }

        Assert.Equal(GameState.PLAY, Game.currentState);
        Assert.False(Game.howToPlay.activeSelf);
        Assert.False(arcade.objects["CounterPanel"].activeSelf);
        Assert.True(Game.gameCanvas.activeSelf);
        Assert.True(Hammer.instance.enableHammer);
        Assert.NotNull(RaisedMole());
    }

    [Fact]
    public void HammerOnRaisedMoleScores()
    {
        StartGame();
        Mole mole = RaisedMole();
        arcade.Look(mole.gameObject.name);
        Transform hammer = Hammer.instance.transform;
        // The direction is taken before the swing, from the hammer's resting position.
        Vector3 aim = (mole.transform.position - hammer.position).normalized;
        arcade.Click();
        arcade.Wait(0.15f);

        // Mid-swing the hammer's head, its local up, has turned toward the mole.
        Assert.True(Vector3.Dot(hammer.rotation * Vector3.up, aim) > 0.95f);
        arcade.Wait(0.25f);

        Assert.Equal("01", Game.pointsText.text);
        Assert.True(mole.dizzy.activeSelf);
        // The hit scales both stay times by 0.95, so 1.5 and 2.5 become 1.425 and 2.375; they are
        // compared to five decimals because of float rounding.
        Assert.Equal(1.5f * 0.95f, Game.minMoleStayTime, 5);
        Assert.Equal(2.5f * 0.95f, Game.maxMoleStayTime, 5);
        arcade.Wait(0.4f);
        Assert.Equal(MoleState.MOVING_OUT, mole.currentState);
    }

    [Fact]
    public void ThirdErrorEndsTheGameWithRecordOrNormalEnding()
    {
        StartGame();
        // One hit first, so the first game ends holding one point.
        Swing(RaisedMole().gameObject.name);

        string[] swings = { "Board", "Wall", "Board" };
        for (int i = 0; i < 2; i++)
        {
            Swing(swings[i]);
            Assert.Equal(i + 1, Game.errors);
            Assert.Equal(GameState.PLAY, Game.currentState);
            // Error lights fill from the left: after the first miss only badUI[0] shows badOn, and
            // after the second miss the first two do.
            Assert.Equal(new[] { i >= 0, i >= 1, false }, Game.badUI.Select(b => b.sprite == Game.badOn));
        }

        Swing("Board");
        Assert.Equal(GameState.GAME_OVER, Game.currentState);
        Assert.True(Game.gameOver3DCanvasRecord.activeSelf);
        Assert.False(Game.gameOver3DCanvasNormal.activeSelf);
        arcade.Wait(3);
        Assert.All(arcade.moles, m => Assert.Equal(MoleState.SLEEP, m.currentState));

        // One point equals the record, which is not beaten.
        arcade.Look("Retry");
        arcade.Click();
        StartGame();
        Swing(RaisedMole().gameObject.name);
        // All three misses in the array are used here, while the first game used two of them plus
        // a separate Board swing.
        foreach (string swing in swings)
        {
            Swing(swing);
        }

        Assert.Equal(GameState.GAME_OVER, Game.currentState);
        Assert.True(Game.gameOver3DCanvasNormal.activeSelf);
        Assert.False(Game.gameOver3DCanvasRecord.activeSelf);
    }

    [Fact]
    public void RetryRestoresTheStart()
    {
        StartGame();
        Swing(RaisedMole().gameObject.name);
        Swing("Board");
        Swing("Board");
        Swing("Board");

        arcade.Look("Retry");
        arcade.Click();

        Assert.Equal(GameState.HOW_TO_PLAY, Game.currentState);
        Assert.Equal("00", Game.pointsText.text);
        Assert.Equal(0, Game.errors);
        Assert.All(Game.badUI, b => Assert.Same(Game.badOff, b.sprite));
        // The exact starting values must return after the hit lowered them.
        Assert.Equal(1.5f, Game.minMoleStayTime);
        Assert.Equal(2.5f, Game.maxMoleStayTime);
        Assert.True(Game.howToPlay.activeSelf);
        Assert.False(Game.gameOver3DCanvasRecord.activeSelf);
    }

    [Fact]
    public void ExitTurnsVrOffAndLoadsTheMenu()
    {
        // VR starts on, so the false after Exit shows that Exit turned it off.
        Assert.True(XRSettings.enabled);
        StartGame();
        Swing("Board");
        Swing("Board");
        Swing("Board");

        arcade.Look("Exit");
        arcade.Click();

        Assert.Equal("Menu", PlayerPrefs.GetString("SceneToLoad"));
        Assert.False(XRSettings.enabled);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CupRoundScoresTheBallAndEndsOnAnother()
    {
        Cup ballCup = arcade.cups.First(c => c.hasTheBall);
        Transform ball = arcade.objects["Ball"].transform;
        Vector3[] before = arcade.cups.Select(c => c.transform.position).ToArray();

        // After 0.4 s every cup is rising; 1.6 s more, 2 s in all, lets the shuffle end with each
        // cup IDLE.
        Pick("Shuffle", 0.4f);
        Assert.All(arcade.cups, c => Assert.Equal(BottleState.MOVE_UP, c.state));
        arcade.Wait(1.6f);

        Assert.All(arcade.cups, c => Assert.Equal(BottleState.IDLE, c.state));
        Vector3[] after = arcade.cups.Select(c => c.transform.position).ToArray();
        Assert.NotEqual(before, after);
        // Cups only trade places: each old position must reappear within 1e-4, while the order of
        // positions must differ.
        Assert.All(before, p => Assert.Contains(after, q => Vector3.Distance(p, q) < 1e-4f));
        Assert.True(Vector3.Distance(ballCup.transform.position, ball.position) < 1e-4f);

        Pick(ballCup.gameObject.name, 1);
        Assert.Equal("01", Game.pointsText.text);

        // A second round in which a cup without the ball is picked, which ends the game.
        Pick("Shuffle", 2);
        Pick(arcade.cups.First(c => !c.hasTheBall).gameObject.name, 1.5f);
        Assert.Equal(GameState.GAME_OVER, Game.currentState);
    }

    [Fact]
    public void BoxBlinksBetweenItsTexturesFasterAfterChangeSwapTime()
    {
        Material material = arcade.objects["Box"].GetComponent<Renderer>().material;
        EmisionSwap box = EmisionSwap.instance;

        int Changes()
        {
            int changes = 0;
            // Counts texture swaps over 60 frames; the count depends on where swap instants fall
            // between frames, hence the 20 to 21 range after the change.
            for (int i = 0; i < 60; i++)
            {
                Texture2D last = material.GetTexture("_EmissionMap");
                arcade.Wait(Arcade.FrameTime);
                Assert.Contains(material.GetTexture("_EmissionMap"), new[] { box.emision1, box.emision2 });
                // A change is counted whenever this frame's texture differs from the one before
                // the frame step.
                changes += material.GetTexture("_EmissionMap") == last ? 0 : 1;
            }
            return changes;
        }

        Assert.Equal(4, Changes());
        box.ChangeSwapTime(0.05f);
        Assert.InRange(Changes(), 20, 21);
    }

    [Fact]
    public void RotateSpinsAboutLocalZ()
    {
        Transform dizzy = arcade.moles[0].dizzy.transform;
        // Switched on directly with no hit and no game running, so the spin is checked alone.
        dizzy.gameObject.SetActive(true);
        arcade.Wait(0.5f);

        Vector3 right = dizzy.localRotation * Vector3.right;
        Vector3 forward = dizzy.localRotation * Vector3.forward;
        // A quarter turn about local Z carries right onto up and leaves forward on Z, as these two
        // checks expect after 0.5 s.
        Assert.Equal(1, right.y, 4);
        Assert.Equal(1, forward.z, 4);
    }

    [Fact]
    public void StayTimesStopAtTheLimitAndAFourthErrorDoesNotEndAgain()
    {
        StartGame();
        // If each step scales by 0.95 as a hit does, unclamped values would reach 1.5 × 0.95^40 ≈
        // 0.19 and 2.5 × 0.95^40 ≈ 0.32; the asserts expect both held at minMoleTimeLimit instead.
        for (int i = 0; i < 40; i++)
        {
            Game.IncrementDifficulty();
        }

        Assert.Equal(Game.minMoleTimeLimit, Game.minMoleStayTime);
        Assert.Equal(Game.minMoleTimeLimit, Game.maxMoleStayTime);

        Game.BadPoint();
        Game.BadPoint();
        Game.BadPoint();
        arcade.Wait(1.5f);
        // A fourth error after game over; Retry must still lead to HOW_TO_PLAY, so this error must
        // not start a second ending.
        Game.BadPoint();
        arcade.Look("Retry");
        arcade.Click();
        arcade.Wait(1.5f);
        Assert.Equal(GameState.HOW_TO_PLAY, Game.currentState);
    }

    [Fact]
    public void CupIgnoresAPickUnlessIdle()
    {
        // Picked before any Shuffle, while the cup still sleeps.
        arcade.cups[0].SelectCup();

        Assert.Equal(BottleState.SLEEP, arcade.cups[0].state);
        Assert.Equal(0, Game.points);
        Assert.Equal(GameState.HOW_TO_PLAY, Game.currentState);
    }

    [Fact]
    public void TapNeedsTheTriggerAndASelectionKeepsItsHighlight()
    {
        Transform start = arcade.objects["Start"].transform;
        // Two seconds of gaze on Start without the trigger must not start the game but does
        // enlarge the button; one frame looking away restores scale 1.
        Pick("Start", 2);
        Assert.Equal(GameState.HOW_TO_PLAY, Game.currentState);
        Assert.True(start.localScale.x > 1);
        Pick("Board", Arcade.FrameTime);
        Assert.Equal(1, start.localScale.x);

        Pick("Shuffle", 2);
        Transform cup = arcade.cups[0].transform;
        // 0.35 s of gaze picks the cup into STAY; after 0.2 s looking away it is still enlarged,
        // and 0.5 s later it is back to scale 1.
        Pick(cup.gameObject.name, 0.35f);
        Pick("Board", 0.2f);
        Assert.True(cup.localScale.x > 1);
        Assert.Equal(BottleState.STAY, arcade.cups[0].state);
        arcade.Wait(0.5f);
        Assert.Equal(1, cup.localScale.x);
    }

    [Fact]
    public void StoppedActiveMoleFinishesItsStayThenSleeps()
    {
        StartGame();
        Mole mole = RaisedMole();
        Mole[] hidden = arcade.moles.Where(m => m.currentState == MoleState.IDLE).ToArray();
        // Stopped while one mole is raised and others are hidden.
        MoleManager.instance.Stop();
        arcade.Wait(Arcade.FrameTime);
        Assert.NotEmpty(hidden);
        Assert.All(hidden, m => Assert.Equal(0.7f, m.transform.position.y, 4));

        // One second on, the raised mole is still ACTIVE; within two more seconds every mole
        // sleeps, consistent with a stay of 1.5 to 2.5 s.
        arcade.Wait(1);
        Assert.Equal(MoleState.ACTIVE, mole.currentState);

        arcade.Wait(2);
        Assert.All(arcade.moles, m => Assert.Equal(MoleState.SLEEP, m.currentState));
    }
}
