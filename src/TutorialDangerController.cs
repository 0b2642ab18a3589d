/*
 * Runs one danger tile of the tutorial maze and lets it spread as a flood. Start themes the tile,
 * sizes it to the maze and, after the game's start delay, starts the first danger with speed zero,
 * which spreads at once. initDanger plays a timed wave, arms the collider halfway through and, at
 * the end, calls copycat. copycat uses tryToCopy to clone this object into each free, unwalled
 * neighbouring cell and start the clone the same way, so the danger keeps spreading. The spread
 * stops when the game controller's danger speed is zero.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TutorialDangerController : MonoBehaviour {
    public List<Spine.Unity.SkeletonDataAsset> animations;
    public GameObject actpor;
    public GameObject waveObj;
    public GameObject asphaltObj;
    public GameObject hole;
    public GameObject dangerWave;
    public GameObject idle;
    public GameObject dangerCollider;
    private TutorialGameController gameController;
    private TutorialMazeController mazeController;
    public bool isInitialDanger = true;
    bool wasInited, canBeKilled;
    private Vector2 sceneFrame;

    void Start() {
        // The idle skeleton stays hidden until a wave has finished, when initDanger shows it again
        // outside theme C. Only spawned copies (isInitialDanger false) show wave and asphalt from
        // the start.
        idle.GetComponent<MeshRenderer>().enabled = false;
        if (isInitialDanger) {
            waveObj.GetComponent<MeshRenderer>().enabled = false;
            asphaltObj.GetComponent<MeshRenderer>().enabled = false;
        } else {
            waveObj.GetComponent<MeshRenderer>().enabled = true;
            asphaltObj.GetComponent<MeshRenderer>().enabled = true;
        }

        // Themes A and B use Spine skeletons picked by index from animations, so that list needs
        // at least two entries. Theme C keeps asphalt and hole instead of the wave and idle.
        switch (DataManager.Instance.theme) {
            case (int)ThemeType.A:
                asphaltObj.SetActive(false);
                hole.SetActive(false);
                waveObj.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = animations[0];
                idle.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = animations[0];
                break;
            case (int)ThemeType.B:
                asphaltObj.SetActive(false);
                hole.SetActive(false);
                waveObj.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = animations[1];
                idle.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = animations[1];
                break;
            case (int)ThemeType.C:
                waveObj.SetActive(false);
                idle.SetActive(false);
                break;
            default:
                break;
        }

        sceneFrame = new Vector2(
            Camera.main.orthographicSize * Screen.width / Screen.height,
            Camera.main.orthographicSize) * 2f;
        gameController = GameObject.Find("GameController").GetComponent<TutorialGameController>();
        mazeController = GameObject.Find("MazeController").GetComponent<TutorialMazeController>();

        // The renderer bounds already include the current scale, so dividing by them and
        // multiplying by localScale.x gives the scale at which idle spans two maze steps. For
        // example, step 0.5, bounds width 2 and scale 1 give 1 / 2 * 1 + 0.02 = 0.52.
        float desiredSize = 2 * mazeController.getMazeStep().x;

        transform.localScale = Vector2.one * desiredSize / idle.GetComponent<MeshRenderer>().bounds.size.x *
                               transform.localScale.x + new Vector2(0.02f, 0.02f);

        // Random.Range with int bounds excludes the upper bound, so randomIdle is 0 to 3. In
        // theme B this makes idle_4 three times as likely as idle_1.
        int randomIdle = Random.Range(0, 4);
        if (DataManager.Instance.theme == (int)ThemeType.A) {
            switch (randomIdle) {
                case 0:
                    idle.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "idle_1";
                    break;
                case 1:
                    idle.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "idle_2";
                    break;
                case 2:
                    idle.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "idle_3";
                    break;
                case 3:
                    idle.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "idle_4";
                    break;
                default:
                    break;
            }
        } else if (DataManager.Instance.theme == (int)ThemeType.B) {
            switch (randomIdle) {
                case 0:
                    idle.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "idle_1";
                    break;
                default:
                    idle.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "idle_4";
                    break;
            }
        } else if (DataManager.Instance.theme == (int)ThemeType.C) {

        }

        // Speed 0 makes initDanger skip the wave and spread at once. For copies this call does
        // nothing, because initDanger has already run and set wasInited.
        DOTween.Sequence()
            .AppendInterval(1f + gameController.getDangerStartDelay())
            .AppendCallback(() => { //initial danger and possible copycats start
                initDanger(0, 180.0f);
            });
    }

    /// <summary>
    /// Once the game is finished, clearing the animation name stops a wave that is still filling.
    /// </summary>
    void Update() {
        if (gameController.isGameFinished() && (waveObj != null)) {
            waveObj.GetComponent<MeshRenderer>().GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = string.Empty;
        }
    }

    /// <summary>
    /// Runs at most once per object because of wasInited. Speed 0 spreads straight away. Otherwise
    /// the wave turns to angle and plays at speed / 2, and the collider stays off until half of the
    /// fill time has passed.
    /// </summary>
    public void initDanger(float speed, float angle) {
        if (!wasInited) {
            wasInited = true;
            // The fill time is 2 / speed. For example, speed 0.5 gives 4 seconds: the collider
            // turns on after 2 s, the tile spreads after 4 s and runs at timeScale 0.25.
            float timeToDanger = speed == 0.0f ? 0.0f : 1f / speed * 2f;

            if (timeToDanger == 0.0f) {
                copycat();
            } else {
                dangerWave.transform.rotation = Quaternion.Euler(0f, 0f, angle);

                if (DataManager.Instance.theme != (int)ThemeType.C) {
                    waveObj.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "Fill_1";
                }

                waveObj.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = speed / 2f;
                idle.GetComponent<MeshRenderer>().enabled = false;
                dangerCollider.GetComponent<BoxCollider2D>().enabled = false;

                // Steps run in order: arm the collider, then spread and show idle unless the game
                // has ended, then set canBeKilled 3 seconds later.
                DOTween.Sequence()
                    .AppendInterval(timeToDanger / 2f)
                    .AppendCallback(() => {
                        dangerCollider.GetComponent<BoxCollider2D>().enabled = true;
                    })
                    .AppendInterval(timeToDanger / 2f)
                    .AppendCallback(() => {
                        if (!gameController.isGameFinished()) {
                            copycat();
                            Destroy(waveObj);
                            if (DataManager.Instance.theme != (int)ThemeType.C) {
                                idle.GetComponent<MeshRenderer>().enabled = true;
                            }

                            waveObj.GetComponent<MeshRenderer>().enabled = false;
                        }
                    })
                    .AppendInterval(3f)
                    .AppendCallback(() => {
                        canBeKilled = true;
                    });
            }
        }
    }

    /// <summary>
    /// Neighbours are spawned only while the danger speed is non-zero, so pauseGame ends the flood.
    /// The wave object is destroyed in either case.
    /// </summary>
    void copycat() {
        if (gameController.getDangerSpeed() != 0) {
            tryToCopy(Vector2.up);
            tryToCopy(Vector2.down);
            tryToCopy(Vector2.left);
            tryToCopy(Vector2.right);
        }

        Destroy(waveObj);
    }

    /// <summary>
    /// targetPosition is the centre of the next cell, two maze steps away. wallPosition is the
    /// point one step away, between the two cells, where a wall would stand.
    /// </summary>
    void tryToCopy(Vector2 copyDirection) {
        var step = mazeController.getMazeStep();
        var targetPosition = (Vector2)transform.position;
        targetPosition.x += step.x * 2f * copyDirection.x;
        targetPosition.y += step.y * 2f * copyDirection.y;
        var wallPosition = (Vector2)transform.position;
        wallPosition.x += step.x * copyDirection.x;
        wallPosition.y += step.y * copyDirection.y;

        // A raycast with a zero direction only tests the start point. The copy is made only if no
        // danger already covers the target cell and no wall lies in between, so each cell is
        // filled once.
        if (!Physics2D.Raycast(targetPosition, Vector2.zero, float.PositiveInfinity,
            gameController.getDangerLayer())
            && !Physics2D.Raycast(wallPosition, Vector2.zero, float.PositiveInfinity,
            mazeController.getWallLayer())) {
            // The wave angle depends on the direction of the copy: down 0, right 90, up 180, left
            // 270.
            float copyAngle;
            if (copyDirection == Vector2.left) {
                copyAngle = 270.0f;
            } else if (copyDirection == Vector2.right) {
                copyAngle = 90.0f;
            } else if (copyDirection == Vector2.up) {
                copyAngle = 180.0f;
            } else {
                copyAngle = 0.0f;
            }

            // The copy is a clone of this whole object under the same parent. It is marked as
            // non-initial before initDanger runs, so its Start later shows wave and asphalt and
            // its own delayed initDanger call does nothing.
            var copyObject = Instantiate(gameObject, targetPosition, Quaternion.Euler(0f, 0f, 0f), transform.parent);
            TutorialDangerController copyController = copyObject.GetComponent<TutorialDangerController>();
            copyController.isInitialDanger = false;
            copyController.initDanger(gameController.getDangerSpeed(), copyAngle);
        }
    }
}
