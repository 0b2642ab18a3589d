/*
 * Controls one tutorial run: it loads the saved theme and level, derives maze size and speeds from
 * difficulty settings, and tracks items and the end of the game. Start finds the touch and maze
 * controllers before initParams, because initGameLevel ends by calling mazeController.initMaze.
 * Other controllers read speeds, layers and flags through the getters. gameOver and gameWin save
 * progress, log the result with its time, zero the speeds through pauseGame and load the matching
 * scene 3 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using KHD;
using DG.Tweening;
using System.Collections.Generic;

public class TutorialGameController : MonoBehaviour {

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

    private float dangerStartDelay, dangerSpeed, actorSpeed,
    controlTolerance;
    private int mazeColCount;
    private int itemCount;
    private int activeLevel;
    private TutorialTouchController touchController;
    private TutorialMazeController mazeController;
    private bool gameStarted = false;
    private bool gameFinished;
    private int[] DIFFICULTY_ROOMS;
    private int[] DIFFICULTY_MAZE_COLS;

    public AudioSource stepAudioSource;
    public AudioSource additionalAudioSource;
    public AudioSource mainThemeAudioSource;
    public List<AudioClip> otherAudioClips;
    public const int DEATH_AUDIO_CLIP = 0;
    public const int STOP_AUDIO_CLIP = 1;
    public const int PICKUP_AUDIO_CLIP = 2;
    public const int WIN_AUDIO_CLIP = 3;

    public const float GAME_START_DELAY = 1f;


    private System.Diagnostics.Stopwatch timer;

    void Start() {
        FlurryAnalytics.Instance.LogEvent("Tutorial started");
        // The stopwatch measures the whole tutorial, and its elapsed time goes into the "Tutorial
        // ended" event.
        timer = new System.Diagnostics.Stopwatch();
        timer.Start();

        // When the random-style flag is set, the theme is chosen from 0 to 2 and the flag is
        // cleared, so the choice stays until a finished game sets the flag again.
        if (DataManager.Instance.isRandomStyle == 1) {
            DataManager.Instance.theme = Random.Range(0, 3);
            DataManager.Instance.isRandomStyle = 0;
            DataManager.Instance.SaveParams();
        }
        itemCount = DataManager.Instance.itemCount;
        textItemCount.text = itemCount.ToString();
        DataManager.Instance.SaveParams();
        // Each theme uses its own background from sprites, so that list needs at least three
        // entries.
        switch (DataManager.Instance.theme) {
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
            default:
                break;
        }

        touchController = GameObject.Find("TouchController").GetComponent<TutorialTouchController>();
        mazeController = GameObject.Find("MazeController").GetComponent<TutorialMazeController>();

        initParams();


        if (DataManager.Instance.isSoundOn == 1) {
            AudioListener.volume = 1;
        } else {
            AudioListener.volume = 0;
        }

        var countdownSkeleton = countdown.GetComponent<Spine.Unity.SkeletonAnimation>();
        countdownSkeleton.AnimationName = "animation";

        // gameStarted only becomes true once the countdown animation has run for its full length,
        // and the hint controller waits for it.
        DOTween.Sequence()
            .AppendInterval(countdownSkeleton.skeletonDataAsset.GetSkeletonData(true).FindAnimation("animation").duration)
            .AppendCallback(() => {
                gameStarted = true;
            });

        mainThemeAudioSource.Play();
    }

    void Update() {

    }

    /// <summary>
    /// Each difficulty tier has two more maze columns than the one before it. For example, a
    /// minimum of 5 gives 5, 7 and 9.
    /// </summary>
    private void initParams() {


        DIFFICULTY_ROOMS = new int[3];
        DIFFICULTY_ROOMS[0] = DataManager.Instance.difficulty1rooms;
        DIFFICULTY_ROOMS[1] = DataManager.Instance.difficulty2rooms;
        DIFFICULTY_ROOMS[2] = DataManager.Instance.difficulty3rooms;

        DIFFICULTY_MAZE_COLS = new int[DIFFICULTY_ROOMS.Length];
        for (var i = 0; i < DIFFICULTY_ROOMS.Length; ++i) {
            DIFFICULTY_MAZE_COLS[i] = DataManager.Instance.mazeColCountMin + 2 * i;
        }

        initGameLevel();
    }

    private void initGameLevel() {
        activeLevel = DataManager.Instance.activeLevel;
        mailScoreText.text = Mathf.Max(0, activeLevel).ToString();
        int i = 0;
        // Picks the first tier whose room limit is at least activeLevel, and uses the last tier
        // above all limits. With limits {5, 10, 20}, level 7 gives tier 1 and level 25 gives tier
        // 2. The bound check stops i at the last index.
        while (activeLevel > DIFFICULTY_ROOMS[i] && i < DIFFICULTY_ROOMS.Length - 1) {
            ++i;
        }

        mazeColCount = DIFFICULTY_MAZE_COLS[i];
        int max = DIFFICULTY_ROOMS[DIFFICULTY_ROOMS.Length - 1];
        // ratio grows with the level until it reaches the last limit. With limit 20 and level 10
        // it is 0.5, so the danger speed is min + max * 0.5. At the limit the speed is min + max.
        float ratio = (float)Mathf.Min(max, activeLevel) / max;
        dangerSpeed = DataManager.Instance.dangerSpeedMin + DataManager.Instance.dangerSpeedMax * ratio;
        actorSpeed = DataManager.Instance.actorSpeedMin + DataManager.Instance.actorSpeedMax * ratio;
        // The actor is never slower than the danger.
        if (dangerSpeed >= actorSpeed) {
            actorSpeed = dangerSpeed;
        }

        controlTolerance = DataManager.Instance.controlTolerance;
        // Higher levels start the danger sooner, by up to 2 seconds at the full ratio.
        dangerStartDelay = DataManager.Instance.dangerStartDelay - 2f * ratio;
        mazeController.initMaze();
    }

    /// <summary>
    /// The tolerance setting counts in maze steps and is converted here to world units.
    /// </summary>
    public float getControlTolerance() {
        return controlTolerance * mazeController.getMazeStep().x;
    }

    public Direction getSwipeDirection() {
        return touchController.getSwipeDirection();
    }

    public float getActorSpeed() {
        return actorSpeed;
    }

    public float getDangerSpeed() {
        return dangerSpeed;
    }

    public int getMazeColCount() {
        return mazeColCount;
    }

    public float getDangerStartDelay() {
        return dangerStartDelay;
    }

    public LayerMask getDangerLayer() {
        return dangerLayer;
    }

    public LayerMask getItemLayer() {
        return itemLayer;
    }

    public LayerMask getFinishLayer() {
        return finishLayer;
    }

    public LayerMask getActorLayer() {
        return actorLayer;
    }

    /// <summary>
    /// Dangers read this speed when they spread, so a zero speed also stops the flood.
    /// </summary>
    public void pauseGame() {
        dangerSpeed = 0f;
        actorSpeed = 0f;
    }

    /// <summary>
    /// The gameFinished guard lets only the first of gameOver and gameWin save anything and load a
    /// scene.
    /// </summary>
    public void gameOver() {
        if (!gameFinished) {
            timer.Stop();
            FlurryAnalytics.Instance.LogEventWithParameters("Tutorial ended", new Dictionary<string, string> {
                { "Time spent", timer.Elapsed.ToString() },
                { "Result", "Failed" }
            });

            DataManager.Instance.levelsPlayed++;
            DataManager.Instance.levelsPlayedThisSession++;
            DataManager.Instance.isRandomStyle = 1;
            DataManager.Instance.SaveParams();
            gameFinished = true;
            pauseGame();

            DOTween.Sequence()
                .AppendInterval(3f)
                .AppendCallback(() => {
                    SceneManager.LoadScene("DeadScene");
                });
        }
    }

    /// <summary>
    /// Unlike gameOver, this also moves to the next level, keeps the items collected in this run
    /// and clears the first-start flag.
    /// </summary>
    public void gameWin() {
        if (!gameFinished) {
            timer.Stop();
            FlurryAnalytics.Instance.LogEventWithParameters("Tutorial ended", new Dictionary<string, string> {
                { "Time spent", timer.Elapsed.ToString() },
                { "Result", "Passed" }
            });
            DataManager.Instance.levelsPlayed++;
            DataManager.Instance.levelsPlayedThisSession++;
            DataManager.Instance.isRandomStyle = 1;
            DataManager.Instance.SaveParams();
            DataManager.Instance.activeLevel++;
            DataManager.Instance.itemCount = itemCount;
            DataManager.Instance.SaveParams();
            gameFinished = true;
            pauseGame();
            DataManager.Instance.isFirstStart = 0;
            DataManager.Instance.SaveParams();

            DOTween.Sequence()
                .AppendInterval(3f)
                .AppendCallback(() => {
                    SceneManager.LoadScene("WinScene");
                });
        }
    }

    public void resetScene() {
        // Kills every tween first, so delayed callbacks in this scene, such as a spreading danger
        // or a scene load, cannot fire after the reload.
        DOTween.Clear(false);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void loadOptScene() {
        DOTween.Clear(false);
        SceneManager.LoadScene(optScene);
    }

    public int getItemCount() {
        return itemCount;
    }

    public void incrementItemCount() {
        itemCount++;
        textItemCount.text = itemCount.ToString();
        additionalAudioSource.clip = otherAudioClips[PICKUP_AUDIO_CLIP];
        additionalAudioSource.Play();
    }

    public void decrementItemCount() {
        itemCount--;
        textItemCount.text = itemCount.ToString();
    }

    public bool getIsDoubleTapPerfomed() {
        return touchController.getIsDoubleTapPerfomed();
    }

    public List<AudioClip> getOtherAudioClips() {
        return otherAudioClips;
    }

    public AudioSource getStepAudioSource() {
        return stepAudioSource;
    }

    public AudioSource getAdditionalAudioSource() {
        return additionalAudioSource;
    }

    public AudioSource getMainThemeAudioSource() {
        return mainThemeAudioSource;
    }

    public bool isGameFinished() {
        return gameFinished;
    }

    public bool isGameStarted() {
        return gameStarted;
    }
}
