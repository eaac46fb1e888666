/*
 * Runs the mole game's rounds and score. HideHowToPlay starts a countdown that enables the moles
 * and the hammer. IncrementDifficulty and BadPoint are called on hits and misses: hits raise the
 * score and shorten mole stay times, and misses light error icons. The third error starts
 * GameOverSequence, which stops the moles, checks for a record, logs an analytics event and shows
 * the matching end canvas. Reset restores the starting values, and Exit returns to the menu
 * through a loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public GameState currentState;
    public int points;
    public int errors;
    public Text pointsText;

    /// <summary>
    /// Bounds for each mole's random stay time; minMoleTimeLimit is the floor that both bounds
    /// shrink toward.
    /// </summary>
    public float minMoleStayTime;
    public float maxMoleStayTime;
    public float minMoleTimeLimit;
    public AudioClip buttonSound;
    public AudioClip gameOverSound;
    public AudioClip newRecordSound;
    public AudioClip correctSound;
    public AudioClip errorSound;

    public GameObject howToPlay;
    public Text counter;
    public GameObject gameCanvas;
    public GameObject gameOverUICanvas;
    public GameObject gameOver3DCanvasRecord;
    public GameObject gameOver3DCanvasNormal;

    public Image goodUI;
    public Image[] badUI;
    public Sprite badOff;
    public Sprite badOn;

    private float startMinMoleStayTime;
    private float startMaxMoleStayTime;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The starting bounds are kept so Reset can undo the shrinking.
        startMaxMoleStayTime = maxMoleStayTime;
        startMinMoleStayTime = minMoleStayTime;

        // A zero duration hides the icons at once.
        goodUI.CrossFadeAlpha(0, 0, true);

        for (int i = 0; i < badUI.Length; i++)
        {
            badUI[i].CrossFadeAlpha(0, 0, true);
            badUI[i].sprite = badOff;
        }

        howToPlay.SetActive(true);
    }

    IEnumerator CountDown()
    {
        currentState = GameState.COUNTDOWN;

        counter.text = "3";
        counter.transform.parent.gameObject.SetActive(true);

        // Each wait lasts one second, so the moles start about four seconds after the how-to-play
        // panel closes.
        yield return new WaitForSeconds(1);

        AudioManager.instance.PlaySound(buttonSound);
        counter.text = "2";
        yield return new WaitForSeconds(1);

        AudioManager.instance.PlaySound(buttonSound);
        counter.text = "1";
        yield return new WaitForSeconds(1);

        AudioManager.instance.PlaySound(buttonSound);
        counter.text = "COMIENZA!";
        yield return new WaitForSeconds(1);

        counter.transform.parent.gameObject.SetActive(false);

        gameCanvas.SetActive(true);
        MoleManager.instance.Play();

        currentState = GameState.PLAY;

        for (int i = 0; i < badUI.Length; i++)
        {
            badUI[i].CrossFadeAlpha(1, 0.25f, true);
        }

        // The hammer is enabled last, so no click counts during the countdown.
        Hammer.instance.enableHammer = true;
    }

    public void HideHowToPlay()
    {
        AudioManager.instance.PlaySound(buttonSound);
        howToPlay.SetActive(false);
        StartCoroutine("CountDown");
    }

    public void GameOver()
    {
        Hammer.instance.enableHammer = false;
        StartCoroutine("GameOverSequence");
    }

    public void BadPoint()
    {
        errors++;
        AudioManager.instance.PlaySound(errorSound);

        // This tests for equality, so only the third error starts the game over, not later ones.
        if (errors == 3)
        {
            GameOver();
        }

        // Lights the first errors icons: with errors at 2 and three icons, icons 0 and 1 show
        // badOn and icon 2 shows badOff.
        for (int i = 0; i < badUI.Length; i++)
        {
            if (i < errors)
            {
                badUI[i].sprite = badOn;
            }
            else
            {
                badUI[i].sprite = badOff;
            }
        }
    }

    IEnumerator GameOverSequence()
    {
        for (int i = 0; i < badUI.Length; i++)
        {
            badUI[i].CrossFadeAlpha(0, 0.25f, true);
        }

        yield return new WaitForSeconds(1);

        MoleManager.instance.Stop();
        gameCanvas.SetActive(false);
        gameOverUICanvas.SetActive(true);

        // Keyboard decides whether the score is a record; that choice sets the sound, the flash
        // rate, the analytics event name and which end canvas is shown.
        if (Keyboard.instance.CheckIfNewRecord(points))
        {
            AudioManager.instance.PlaySound(newRecordSound);

            // Flash interval of the emission effect: 0.1 s for a record, 0.5 s otherwise.
            EmisionSwap.instance.ChangeSwapTime(0.1f);
            Analytics.CustomEvent("gameOverHighscore", new Dictionary<string, object>
            {
                { "points", points }
            });
            gameOver3DCanvasRecord.SetActive(true);
        }
        else
        {
            AudioManager.instance.PlaySound(gameOverSound);

            EmisionSwap.instance.ChangeSwapTime(0.5f);
            Analytics.CustomEvent("gameOver", new Dictionary<string, object>
            {
                { "points", points }
            });
            gameOver3DCanvasNormal.SetActive(true);
        }

        currentState = GameState.GAME_OVER;
    }

    public void IncrementDifficulty()
    {
        AudioManager.instance.PlaySound(correctSound);
        EmisionSwap.instance.ChangeSwapTime(0.05f);

        // Each hit cuts both bounds by 5 percent: a max of 2 s becomes 1.9, then 1.805, and stops
        // at minMoleTimeLimit.
        maxMoleStayTime *= 0.95f;

        if (maxMoleStayTime < minMoleTimeLimit)
        {
            maxMoleStayTime = minMoleTimeLimit;
        }

        minMoleStayTime *= 0.95f;

        if (minMoleStayTime < minMoleTimeLimit)
        {
            minMoleStayTime = minMoleTimeLimit;
        }

        points++;
        // The format "00" pads to two digits, so 7 shows as 07.
        pointsText.text = points.ToString("00");

        StartCoroutine("NextRound");
    }

    IEnumerator NextRound()
    {
        // Shows the success icon while the fast 0.05 s flash set above runs for one second, then
        // returns to the default 0.25 s flash.
        goodUI.CrossFadeAlpha(1, 0.25f, true);
        yield return new WaitForSeconds(1);
        EmisionSwap.instance.ChangeSwapTime(0.25f);
        goodUI.CrossFadeAlpha(0, 0.25f, true);
        yield return new WaitForSeconds(0.5f);
    }

    public void Reset()
    {
        EmisionSwap.instance.ChangeSwapTime(0.25f);

        points = 0;
        errors = 0;

        for (int i = 0; i < badUI.Length; i++)
        {
            badUI[i].sprite = badOff;
        }

        pointsText.text = points.ToString("00");

        // These come from the values captured in Start, so difficulty starts again from the
        // inspector settings.
        maxMoleStayTime = startMaxMoleStayTime;
        minMoleStayTime = startMinMoleStayTime;

        gameOver3DCanvasNormal.SetActive(false);
        gameOver3DCanvasRecord.SetActive(false);
        howToPlay.SetActive(true);
        currentState = GameState.HOW_TO_PLAY;
    }

    public void Exit()
    {
        // Stores Menu under SceneToLoad and turns VR off before switching to the Loading scene.
        PlayerPrefs.SetString("SceneToLoad", "Menu");
        RuntimeCardboardLoader.instance.DisableVR();
        SceneManager.LoadScene("Loading");
    }
}


public enum GameState
{
    HOW_TO_PLAY, COUNTDOWN, PLAY, GAME_OVER
}
