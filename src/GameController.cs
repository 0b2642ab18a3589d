/*
 * Runs a single maze level. Start reads saved settings from DataManager, picks a theme, and
 * derives maze width, speeds and danger delay from the active level. It then has MazeController
 * build the maze, and keeps gameStarted false until the countdown animation has played. Other
 * components read speeds, layers, tolerance, input and audio through the getters. gameOver and
 * gameWin each act once, guarded by gameFinished: they save progress, log an analytics event, zero
 * both speeds and load a result scene after three seconds. The item count is kept here during play
 * and written back to DataManager only on a win.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using KHD;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class GameController : MonoBehaviour
{

    public GameObject actor;
    public GameObject itemPrefab;

    public SpriteRenderer waterBar;
    public SpriteRenderer tubes;

    public SpriteRenderer background;

    public List<Sprite> sprites;

    public LayerMask dangerLayer;
    public LayerMask itemLayer;
    public LayerMask finishLayer;
    public LayerMask actorLayer;

    public GameObject TextStartDelay;
    public GameObject loseText;

    public GameObject wallPrefab;
    public GameObject mainCamera;
    public GameObject countdown;

    public Text mailScoreText;
    public Text textItemCount;
    public string optScene;
    
    /// <summary>
    /// Derived in initGameLevel from the saved delay, minus up to 2 as the level rises.
    /// </summary>
    private float dangerStartDelay;

    private float dangerSpeed;
    private float actorSpeed;
    private float controlTolerance;

    private int mazeColCount;

    private int itemCount;

    private int activeLevel;

    private TouchController touchController;
    private MazeController mazeController;

    private bool gameStarted = false;
    private bool gameFinished = false;

    /// <summary>
    /// Level thresholds for the three difficulty tiers; DIFFICULTY_MAZE_COLS holds the maze width
    /// for the same tier index.
    /// </summary>
    private int[] DIFFICULTY_ROOMS;
    private int[] DIFFICULTY_MAZE_COLS;
    public AudioSource stepAudioSource;
    public AudioSource additionalAudioSource;
    public AudioSource mainThemeAudioSource;
    public List<AudioClip> otherAudioClips;

    /// <summary>
    /// Indices into otherAudioClips, so that list must be ordered to match.
    /// </summary>
    public const int DEATH_AUDIO_CLIP = 0;
    public const int STOP_AUDIO_CLIP = 1;
    public const int PICKUP_AUDIO_CLIP = 2;
    public const int WIN_AUDIO_CLIP = 3;
    public const float GAME_START_DELAY = 1.0f;

    /// <summary>
    /// Measures the session from Start to gameOver or gameWin; the elapsed time is reported to
    /// analytics.
    /// </summary>
    private Stopwatch timer;

    private int itemsUsed = 0;

    void Start()
    {
        FlurryAnalytics.Instance.LogEventWithParameters("Game session started", new Dictionary<string, string>{{"Player record", DataManager.Instance.bestScore.ToString()}});
        timer = new Stopwatch();
        timer.Start();
        // gameOver and gameWin set this flag, so the next level draws a theme from 0 to 2 (the
        // upper bound of the int Range is exclusive) and then clears the flag.
        if (DataManager.Instance.isRandomStyle == 1)
        {
            DataManager.Instance.theme = UnityEngine.Random.Range(0, 3);
            DataManager.Instance.isRandomStyle = 0;
            DataManager.Instance.SaveParams();
        }
        // Pickups and uses change only this local copy; gameOver never writes it back, so changes
        // made during a lost level are not saved.
        itemCount = DataManager.Instance.itemCount;
        textItemCount.text = itemCount.ToString();
        DataManager.Instance.SaveParams();
        switch (DataManager.Instance.theme)
        {
            case (int)ThemeType.A:
                background.sprite = sprites[0];
                waterBar.enabled = true;
                tubes.enabled = false;
                break;
            case (int)ThemeType.B:
                background.sprite = sprites[1];
                waterBar.enabled = false;
                tubes.enabled = false;
                break;
            case (int)ThemeType.C:
                background.sprite = sprites[2];
                waterBar.enabled = false;
                tubes.enabled = true;
                break;
        }
        // Both objects are found by name and must exist before initParams, because initGameLevel
        // calls mazeController.initMaze.
        touchController = GameObject.Find("TouchController").GetComponent<TouchController>();
        mazeController = GameObject.Find("MazeController").GetComponent<MazeController>();
        initParams();
        if (DataManager.Instance.isSoundOn == 1)
        {
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.volume = 0f;
        }
        
        // gameStarted turns true once the countdown skeleton's "animation" has run its full
        // duration; isGameStarted reports false until then.
        var anim = countdown.GetComponent<SkeletonAnimation>();
        anim.AnimationName = "animation";

        var seq = DOTween.Sequence();

        var timeToWait = anim.skeletonDataAsset.GetSkeletonData(true).FindAnimation("animation").duration;

        seq.AppendInterval(timeToWait).AppendCallback(() =>
        {
            gameStarted = true;
        });
        
        mainThemeAudioSource.Play();
    }

    void Update()
    {
    }


    private void initParams()
    {
        // Maze widths grow by two columns per tier: a minimum of 5 gives 5, 7 and 9.
        DIFFICULTY_ROOMS = new int[3];
        DIFFICULTY_ROOMS[0] = DataManager.Instance.difficulty1rooms;
        DIFFICULTY_ROOMS[1] = DataManager.Instance.difficulty2rooms;
        DIFFICULTY_ROOMS[2] = DataManager.Instance.difficulty3rooms;
        DIFFICULTY_MAZE_COLS = new int[DIFFICULTY_ROOMS.Length];
        for (var i = 0; i < DIFFICULTY_ROOMS.Length; ++i)
        {
            DIFFICULTY_MAZE_COLS[i] = DataManager.Instance.mazeColCountMin + i * 2;
        }

        initGameLevel();
    }

    private void initGameLevel()
    {
        activeLevel = DataManager.Instance.activeLevel;
        mailScoreText.text = Mathf.Max(0, activeLevel).ToString();

        // Picks the first tier whose threshold is at least activeLevel, capped at the last tier.
        // With thresholds 5, 10, 20 and level 7: 7 > 5 moves to tier 1, and 7 > 10 fails, so the
        // width is DIFFICULTY_MAZE_COLS[1].
        var i = 0;
        while (activeLevel > DIFFICULTY_ROOMS[i] && i < DIFFICULTY_ROOMS.Length - 1) i++;

        mazeColCount = DIFFICULTY_MAZE_COLS[i];

        // The level's progress toward the last threshold, clamped to 1. Level 7 of 20 gives 0.35.
        var maxLevelRange = DIFFICULTY_ROOMS[DIFFICULTY_ROOMS.Length - 1];
        var percent = (float) Mathf.Min(maxLevelRange, activeLevel) / maxLevelRange;

        // The Max value is added on top of Min, so at percent 1 the speed is Min + Max. The actor
        // is then raised to the danger speed if it would be slower.
        dangerSpeed = DataManager.Instance.dangerSpeedMin + DataManager.Instance.dangerSpeedMax * percent;
        actorSpeed = DataManager.Instance.actorSpeedMin + DataManager.Instance.actorSpeedMax * percent;
        if (dangerSpeed >= actorSpeed)
        {
            actorSpeed = dangerSpeed;
        }  
        controlTolerance = DataManager.Instance.controlTolerance;

        dangerStartDelay = DataManager.Instance.dangerStartDelay -  2 * percent;
        // Runs after every derived value is assigned.
        mazeController.initMaze();
    }

    /// <summary>
    /// The tolerance is a fraction of the maze step width: 0.3 with a step x of 2 gives 0.6.
    /// </summary>
    public float getControlTolerance()
    {
        return controlTolerance * mazeController.getMazeStep().x;
    }

    public Direction getSwipeDirection()
    {
        return touchController.getSwipeDirection();
    }

    public float getActorSpeed()
    {
        return actorSpeed;
    }

    public float getDangerSpeed()
    {
        return dangerSpeed;
    }

    public int getMazeColCount()
    {
        return mazeColCount;
    }

    public float getDangerStartDelay()
    {
        return dangerStartDelay;
    }


    public LayerMask getDangerLayer()
    {
        return dangerLayer;
    }

    public LayerMask getItemLayer()
    {
        return itemLayer;
    }

    public LayerMask getFinishLayer()
    {
        return finishLayer;
    }

    public LayerMask getActorLayer()
    {
        return actorLayer;
    }

    /// <summary>
    /// Components reading getActorSpeed or getDangerSpeed get 0 from now on; nothing in this class
    /// restores the speeds.
    /// </summary>
    public void pauseGame()
    {
        dangerSpeed = 0;
        actorSpeed = 0;
    }

    /// <summary>
    /// Repeated calls do nothing once gameFinished is set. A loss sets the random theme flag but
    /// neither advances activeLevel nor saves itemCount.
    /// </summary>
    public void gameOver()
    {
        if (!gameFinished)
        {
            timer.Stop();
            FlurryAnalytics.Instance.LogEventWithParameters("Game session ended",  
                new Dictionary<string, string>{{"Time spent", timer.Elapsed.ToString()},
                    {"Result", "Failed"},
                    {"Score count", DataManager.Instance.activeLevel.ToString()},
                    {"Items count", itemCount.ToString()},
                    {"Items used", itemsUsed.ToString()},
                    {"Player record", DataManager.Instance.bestScore.ToString()}});
            DataManager.Instance.levelsPlayed++;
            DataManager.Instance.levelsPlayedThisSession++;
            DataManager.Instance.isRandomStyle = 1;
            DataManager.Instance.SaveParams();
            gameFinished = true;
            pauseGame();
            var sequence = DOTween.Sequence();
            sequence.AppendInterval(3f).AppendCallback(() =>
            {
                SceneManager.LoadScene("DeadScene");
            });
        }
    }
     /// <summary>
     /// activeLevel is incremented after the first SaveParams, so the second SaveParams stores both
     /// the new level and the item count.
     /// </summary>
     public void gameWin()
    {
        if (!gameFinished)
        {
            DataManager.Instance.levelsPlayed++;
            DataManager.Instance.levelsPlayedThisSession++;
            DataManager.Instance.isRandomStyle = 1;
            DataManager.Instance.SaveParams();
            DataManager.Instance.activeLevel++;
            DataManager.Instance.itemCount = itemCount;
            DataManager.Instance.SaveParams();
            timer.Stop();
            FlurryAnalytics.Instance.LogEventWithParameters("Game session ended",  
                new Dictionary<string, string>{{"Time spent", timer.Elapsed.ToString()},
                    {"Result", "Passed"},
                    {"Score count", DataManager.Instance.activeLevel.ToString()},
                    {"Items count", DataManager.Instance.itemCount.ToString()},
                    {"Items used", itemsUsed.ToString()},
                    {"Player record", (DataManager.Instance.bestScore + 1).ToString()}});
            gameFinished = true;
            pauseGame();
            var sequence = DOTween.Sequence();
            sequence.AppendInterval(3f).AppendCallback(() =>
            {
                SceneManager.LoadScene("WinScene");
            });
        }
    }
    
    /// <summary>
    /// Clearing every tween also drops a pending result-scene callback before the reload.
    /// </summary>
    public void resetScene()
    {
        DOTween.Clear(false);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void loadOptScene()
    {
        DOTween.Clear(false);
        SceneManager.LoadScene(optScene);
    }

    public int getItemCount()
    {
        return itemCount;
    }

    /// <summary>
    /// Also plays the pickup clip on the shared additional audio source.
    /// </summary>
    public void incrementItemCount()
    {
        itemCount++;
        textItemCount.text = itemCount.ToString();
        additionalAudioSource.clip = otherAudioClips[PICKUP_AUDIO_CLIP];
        additionalAudioSource.Play();
    }

    /// <summary>
    /// Each use also counts toward itemsUsed, which is reported to analytics at the end of the
    /// session.
    /// </summary>
    public void decrementItemCount()
    {
        itemsUsed++;
        itemCount--;
        textItemCount.text = itemCount.ToString();
    }

    public bool getIsDoubleTapPerfomed()
    {
        return touchController.getIsDoubleTapPerfomed();
    }

    public List<AudioClip> getOtherAudioClips()
    {
        return otherAudioClips;
    }

    public AudioSource getStepAudioSource()
    {
        return stepAudioSource;
    }

    public AudioSource getAdditionalAudioSource()
    {
        return additionalAudioSource;
    }

    public AudioSource getMainThemeAudioSource()
    {
        return mainThemeAudioSource;
    }

    public bool isGameFinished()
    {
        return gameFinished;
    }

    public bool isGameStarted()
    {
        return gameStarted;
    }
}
