/*
 * Builds both mini-games into a fresh scene and then lets a caller play them. Engine.Clear wipes
 * the shared static scene, and each object is made through Make, which records it by name in
 * objects and gives it a sphere collider when a radius is given. Components get their inspector
 * values after AddComponent has already sent Awake, and one frame is run at the end so every Start
 * sees those values. After that the caller drives play: Look points the head at a recorded object,
 * Click runs one frame with the trigger down, Wait runs whole frames, and Status builds a one-line
 * summary from GameManager.instance and the recorded objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: builds the arcade scene with both mini-games as Unity would load it, with
/// the inspector values and the wired events, and plays frames with the gaze and the trigger.
/// </summary>
public class Arcade
{
    public const float FrameTime = 1f / 60;

    public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    public readonly Transform head;
    public readonly Mole[] moles = new Mole[3];
    public readonly Cup[] cups = new Cup[3];

    public Arcade()
    {
        // Engine keeps objects, routines and time in static fields, so without this a second
        // Arcade would see the first one's objects and clock.
        Engine.Clear();

        // The head stands 1.6 above the origin with no rotation, so until Look it faces +z: the
        // moles and panels lie ahead, while the cups and the Shuffle button are behind it at z =
        // -2.
        head = Make("Camera", null, 0, 1.6f, 0).transform;
        // Tagged MainCamera because that tag is what Unity's Camera.main finds, and
        // SelectableObject casts its gaze ray from Camera.main.
        head.gameObject.tag = "MainCamera";
        head.gameObject.AddComponent<Camera>();
        // Below and in front of the view, out of the gaze ray.
        Make("Hammer", head, 0.25f, -0.35f, 0.4f, 0.15f).AddComponent<Hammer>().damp = 10;

        GameObject managers = Make("Managers", null, 0, 0, 0);
        // AddComponent sends Awake at once, but Start only comes with the frame at the end of the
        // constructor, so every field assigned below is already in place when Start runs.
        GameManager game = managers.AddComponent<GameManager>();
        MoleManager moleManager = managers.AddComponent<MoleManager>();
        CupManager cupManager = managers.AddComponent<CupManager>();
        managers.AddComponent<AudioSource>();
        managers.AddComponent<AudioManager>();
        managers.AddComponent<Keyboard>();
        managers.AddComponent<RuntimeCardboardLoader>();

        game.minMoleStayTime = 1.5f;
        game.maxMoleStayTime = 2.5f;
        game.minMoleTimeLimit = 0.5f;
        game.buttonSound = new AudioClip { name = "button" };
        game.gameOverSound = new AudioClip { name = "gameOver" };
        game.newRecordSound = new AudioClip { name = "newRecord" };
        game.correctSound = new AudioClip { name = "correct" };
        game.errorSound = new AudioClip { name = "error" };

        game.howToPlay = Make("HowToPlay", null, 0, 1.8f, 1.5f);
        // Each Button gets a 0.15 collider and a Renderer, which SelectableObject.Start reads;
        // TAP_INTERACTABLE means it fires only on a Click frame while the gaze is on it.
        Button("Start", game.howToPlay.transform, 0, 0, 0, SelectableType.TAP_INTERACTABLE, game.HideHowToPlay);

        GameObject counterPanel = Make("CounterPanel", null, 0, 1.8f, 1.5f);
        game.counter = Make("Counter", counterPanel.transform, 0, 0, 0).AddComponent<Text>();
        // Starts hidden; Status reports counter= only while this panel's own active flag is on.
        counterPanel.SetActive(false);

        game.gameCanvas = Make("GameCanvas", null, 0, 2.2f, 2.5f);
        game.pointsText = Make("Points", game.gameCanvas.transform, 0, 0, 0).AddComponent<Text>();
        game.pointsText.text = "00";
        game.goodUI = Make("Good", game.gameCanvas.transform, 0, 0.2f, 0).AddComponent<Image>();
        // With i from 1 to 3, Bad1 to Bad3 sit at x = 0.2, 0.4 and 0.6 within the game canvas.
        game.badUI = Enumerable.Range(1, 3).Select(i => Make("Bad" + i, game.gameCanvas.transform, 0.2f * i, 0, 0).AddComponent<Image>()).ToArray();
        game.badOff = new Sprite { name = "badOff" };
        game.badOn = new Sprite { name = "badOn" };
        game.gameCanvas.SetActive(false);

        game.gameOverUICanvas = Make("GameOverUI", null, 0, 1.8f, 1.5f);
        Button("Retry", game.gameOverUICanvas.transform, -0.4f, 0, 0, SelectableType.TAP_INTERACTABLE, game.Reset);
        Button("Exit", game.gameOverUICanvas.transform, 0.4f, 0, 0, SelectableType.TAP_INTERACTABLE, game.Exit);
        game.gameOverUICanvas.SetActive(false);
        game.gameOver3DCanvasRecord = Make("RecordCanvas", null, 0, 2.4f, 2.5f);
        game.gameOver3DCanvasRecord.SetActive(false);
        game.gameOver3DCanvasNormal = Make("NormalCanvas", null, 0, 2.4f, 2.5f);
        game.gameOver3DCanvasNormal.SetActive(false);

        for (int i = 0; i < moles.Length; i++)
        {
            // With i = 0, 1, 2 the moles sit at x = -0.8, 0 and 0.8, 1.2 ahead of and 0.9 below
            // the head, each with a 0.15 sphere for the gaze ray and for collisions.
            GameObject mole = Make("Mole" + (i + 1), null, 0.8f * i - 0.8f, 0.7f, 1.2f, 0.15f);
            mole.tag = "Mole";
            moles[i] = mole.AddComponent<Mole>();
            moles[i].moveDistance = 0.4f;
            moles[i].movingTime = 0.25f;
            moles[i].minIdleTime = 0.5f;
            moles[i].maxIdleTime = 2f;
            // Every mole's child is named Dizzy, so objects["Dizzy"] keeps only the last one made,
            // on Mole3, and Look("Dizzy") aims there.
            moles[i].dizzy = Make("Dizzy", mole.transform, 0, 0.35f, 0);
            moles[i].dizzy.AddComponent<Rotate>().speed = 180;
            moles[i].dizzy.SetActive(false);
        }

        moleManager.moles = moles;
        // A swing that lands on the board is an error; the wall is in range but too far to reach
        // before the hammer's watchdog.
        Make("Board", null, -0.4f, 0.6f, 1, 0.15f);
        Make("Wall", null, 2.5f, 1.6f, 4.2f, 0.2f);

        for (int i = 0; i < cups.Length; i++)
        {
            // Cups sit at x = -0.6, 0 and 0.6, 2 behind the head, so they can be reached only by
            // looking back; the Renderer is needed by SelectableObject.Start.
            GameObject cup = Make("Cup" + (i + 1), null, 0.6f * i - 0.6f, 1, -2, 0.25f);
            cup.AddComponent<Renderer>();
            cups[i] = cup.AddComponent<Cup>();
            cups[i].moveTime = 0.2f;
            cups[i].stayTime = 0.4f;
            cups[i].upDistance = 0.5f;
            SelectableObject selector = cup.AddComponent<SelectableObject>();
            selector.type = SelectableType.TIME_INTERACTABLE;
            // A gaze held for 0.3 s selects the cup and calls that cup's SelectCup.
            selector.selectTime = 0.3f;
            selector.onSelect.AddListener(cups[i].SelectCup);
        }

        // The middle cup starts with the ball, and Ball is made its child so it travels with that
        // cup; Status names the first cup whose hasTheBall is set and throws if none is.
        cups[1].hasTheBall = true;
        Make("Ball", cups[1].transform, 0, 0, 0);
        cupManager.cups = cups;
        cupManager.offsetDistance = 0.3f;
        cupManager.swapTime = 0.16f;
        // Button returns the selector so selectTime can be set here; with TIME_INTERACTABLE, a 0.3
        // s gaze calls Swap(3) once for each time the gaze enters.
        Button("Shuffle", null, 0, 2.1f, -2, SelectableType.TIME_INTERACTABLE, () => cupManager.Swap(3)).selectTime = 0.3f;

        GameObject box = Make("Box", null, 0, 2.6f, 3);
        box.AddComponent<Renderer>();
        EmisionSwap blink = box.AddComponent<EmisionSwap>();
        blink.emision1 = new Texture2D { name = "emision1" };
        blink.emision2 = new Texture2D { name = "emision2" };

        // One frame runs every Start, the collision check and every Update, so the first Status
        // already reads t=0.02 (1/60 s).
        Engine.Frame(FrameTime);
    }

    private GameObject Make(string name, Transform parent, float x, float y, float z, float radius = 0)
    {
        GameObject made = new GameObject(name);
        // Parenting comes before localPosition, so x, y and z are relative to the parent; a null
        // parent leaves the object at the root.
        made.transform.SetParent(parent);
        made.transform.localPosition = new Vector3(x, y, z);
        if (radius > 0)
        {
            made.AddComponent<SphereCollider>().radius = radius;
        }
        // A repeated name overwrites the earlier entry, but the earlier object stays in the scene.
        objects[name] = made;
        return made;
    }

    private SelectableObject Button(string name, Transform parent, float x, float y, float z, SelectableType type, UnityAction call)
    {
        GameObject button = Make(name, parent, x, y, z, 0.15f);
        button.AddComponent<Renderer>();
        SelectableObject selector = button.AddComponent<SelectableObject>();
        selector.type = type;
        selector.onSelect.AddListener(call);
        return selector;
    }

    /// <summary>
    /// Turns the camera toward the named object; false when there is none.
    /// </summary>
    public bool Look(string name)
    {
        if (!objects.TryGetValue(name, out GameObject target))
        {
            return false;
        }

        // Example: Look("Mole2") gives a direction from (0, 1.6, 0) to (0, 0.7, 1.2), which is (0,
        // -0.9, 1.2). That is a pitch of about 36.9 degrees down and no yaw, so the ray passes
        // through the mole's centre.
        head.rotation = Quaternion.LookRotation(target.transform.position - head.position);
        return true;
    }

    public void Click()
    {
        // The trigger counts as down only within this one frame, because Engine.Frame clears it at
        // the end.
        Engine.Frame(FrameTime, true);
    }

    public void Wait(float seconds)
    {
        // Frames are whole: wait 1 runs 60 frames, wait 0.01 rounds 0.6 up to one frame, and wait
        // 0.005 rounds 0.3 down to none.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    public string Status()
    {
        GameManager game = GameManager.instance;
        string[] canvases = { "HowToPlay", "CounterPanel", "GameCanvas", "GameOverUI", "RecordCanvas", "NormalCanvas" };
        string counter = objects["CounterPanel"].activeSelf ? " counter=" + game.counter.text : "";
        // Canvases are listed by their own active flag, in the order of the array above; each mole
        // shows its currentState, with (dizzy) added while its Dizzy child is active.
        return $"t={Time.time:0.00} {game.currentState} points={game.pointsText.text} errors={game.errors}{counter}"
            + $" shown={string.Join(",", canvases.Where(c => objects[c].activeSelf))}"
            + $" moles={string.Join(",", moles.Select(m => m.currentState + (m.dizzy.activeSelf ? "(dizzy)" : "")))} cups={string.Join(",", cups.Select(c => c.state))}"
            + $" ball={cups.First(c => c.hasTheBall).gameObject.name}";
    }
}
