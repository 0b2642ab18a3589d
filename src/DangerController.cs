/*
 * Controls one cell of a danger that spreads through the maze. On Start it skins itself for the
 * theme, scales to two maze steps and picks a random idle animation. After the game's start delay
 * it calls initDanger with speed 0, which at once tries to copy itself into the four neighbouring
 * cells when the danger speed is nonzero. Each copy is placed two steps away, wherever no danger
 * sits and no wall lies between. It plays an angled wave, enables its collider halfway through,
 * then spreads again while the game runs.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

public class DangerController : MonoBehaviour
{
    public List<SkeletonDataAsset> animations;
    public GameObject actpor;
    public GameObject waveObj;
    public GameObject asphaltObj;
    public GameObject hole;
    public GameObject dangerWave;
    public GameObject idle;
    public GameObject dangerCollider;
    /// <summary>
    /// True for the danger placed in the scene. Clones get false before their Start runs, which
    /// keeps their wave and asphalt visible.
    /// </summary>
    public bool isInitialDanger = true;
    GameController gameController;
    MazeController mazeController;    
    /// <summary>
    /// Clones call initDanger right after Instantiate, so wasInited is already true when their own
    /// delayed initDanger(0, 180) fires, and that call does nothing.
    /// </summary>
    bool wasInited;
    bool canBeKilled;
    Vector2 sceneFrame;
    // Use this for initialization
    void Start()
    {        
        idle.GetComponent<MeshRenderer>().enabled = false;
        if (isInitialDanger)
        {
            waveObj.GetComponent<MeshRenderer>().enabled = false;
            asphaltObj.GetComponent<MeshRenderer>().enabled = false;
        }
        else
        {
            waveObj.GetComponent<MeshRenderer>().enabled = true;
            asphaltObj.GetComponent<MeshRenderer>().enabled = true;
        }
        switch (DataManager.Instance.theme)
        {
            case (int)ThemeType.A:
                asphaltObj.SetActive(false);
                hole.SetActive(false);
                waveObj.GetComponent<SkeletonAnimation>().skeletonDataAsset = animations[0];
                idle.GetComponent<SkeletonAnimation>().skeletonDataAsset = animations[0];
                break;
            case (int)ThemeType.B:
                asphaltObj.SetActive(false);
                hole.SetActive(false);
                waveObj.GetComponent<SkeletonAnimation>().skeletonDataAsset = animations[1];
                idle.GetComponent<SkeletonAnimation>().skeletonDataAsset = animations[1];
                break;
            case (int)ThemeType.C:
                waveObj.SetActive(false);
                idle.SetActive(false);
                break;
        }
        sceneFrame = new Vector2(
            Camera.main.orthographicSize * Screen.width / Screen.height,
            Camera.main.orthographicSize
        ) * 2;
        gameController = GameObject.Find("GameController").GetComponent<GameController>();
        mazeController = GameObject.Find("MazeController").GetComponent<MazeController>();
       	float newDangerScale = 2 * mazeController.getMazeStep().x;
        // Scales the object so the idle mesh spans two maze steps, plus a small margin. For
        // example, a step of 0.5 and a mesh width of 2 at scale 1 give 1 / 2 * 1 + 0.02 = 0.52.
        transform.localScale = (Vector2.one * newDangerScale) / idle.GetComponent<MeshRenderer>().bounds.size.x * transform.localScale.x  + new Vector2(0.02f, 0.02f);
        int rnd = Random.Range(0, 4);
        if (DataManager.Instance.theme == (int)ThemeType.A)
        {
            switch (rnd)
            {
                case 0:
                    idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_1";
                    break;
                case 1:
                    idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_2";
                    break;
                case 2:
                    idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_3";
                    break;
                case 3:
                    idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_4";
                    break;
            }
        }else if (DataManager.Instance.theme == (int)ThemeType.B)
        {
            // In theme B, rnd 0 gives idle_1 and 1 to 3 give idle_4, so idle_4 is three times as likely.
            switch (rnd)
            {
                case 0:
                    idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_1";
                    break;
                default:
                    idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_4";
                    break;
            }
        }else if (DataManager.Instance.theme == (int)ThemeType.C)
        {
        }
        DOTween.Sequence().AppendInterval(1 + gameController.getDangerStartDelay()).AppendCallback(
            () =>
        {           
            initDanger(0, 180);            
        });
    }

    // Update is called once per frame
    void Update()
    {        
        if (gameController.isGameFinished() && waveObj != null)
        {
            // The null check relies on Unity reporting a destroyed object as null once the wave
            // has been destroyed. Clearing the animation name stops the wave after the game ends.
            waveObj.GetComponent<MeshRenderer>().GetComponent<SkeletonAnimation>().AnimationName = string.Empty;            
        }
        
    }

    public void initDanger(float speed, float angle)
    {
        if (!wasInited)
        {
            wasInited = true;                        
            // The wave lasts 2 / speed seconds. For example, speed 4 gives 0.5 s, with the
            // collider enabled after 0.25 s. Speed 0 skips the wave entirely and spreads at once.
            float time = speed == 0 ? 0 : 1 / speed * 2;
            if (time == 0)
            {
                copycat();
            }else
            {
                dangerWave.transform.rotation = Quaternion.Euler(0, 0, angle);
                if (DataManager.Instance.theme != (int)ThemeType.C)
                {
                    waveObj.GetComponent<SkeletonAnimation>().AnimationName = "Fill_1";
                }
                waveObj.GetComponent<SkeletonAnimation>().timeScale = speed/2;               
                idle.GetComponent<MeshRenderer>().enabled = false;
                dangerCollider.GetComponent<BoxCollider2D>().enabled = false;                               
                DOTween.Sequence().AppendInterval(time / 2).AppendCallback(() => {
                    dangerCollider.GetComponent<BoxCollider2D>().enabled = true;
                }).AppendInterval(time / 2).AppendCallback(() =>
                {
                    // Spreading stops if the game finished during the wave, but canBeKilled is
                    // still set three seconds later.
                    if (!gameController.isGameFinished())
                    {                        
                        copycat();
                        Destroy(waveObj);
                        // In theme C the idle stays hidden after the wave.
                        if (DataManager.Instance.theme != (int)ThemeType.C)
                        {
                            idle.GetComponent<MeshRenderer>().enabled = true;
                        }
                        waveObj.GetComponent<MeshRenderer>().enabled = false;                        
                    }
                    
                  }).AppendInterval(3).AppendCallback(() =>
                {
                    canBeKilled = true;
                });
                        
            }
        }
    }  

    private void copycat()
    {
        // With a danger speed of 0 nothing spreads, and only the wave object is removed.
        if (gameController.getDangerSpeed() != 0)
        {
            tryToCopy(Vector2.up);
            tryToCopy(Vector2.down);
            tryToCopy(Vector2.left);
            tryToCopy(Vector2.right);
        }        
        Destroy(waveObj);        
    }

    /// <summary>
    /// Raycasts with a zero direction act as point checks. The target cell two steps away must hold
    /// no danger, and the midpoint one step away must hold no wall.
    /// </summary>
    private void tryToCopy(Vector2 copyDirection)
    {            
        Vector3 mazeStep = mazeController.getMazeStep();
        Vector2 targetPosition = transform.position;
        targetPosition.x = targetPosition.x + mazeStep.x * 2 * copyDirection.x;
        targetPosition.y = targetPosition.y + mazeStep.y * 2 * copyDirection.y;
        Vector2 wallPosition = transform.position;
        wallPosition.x = wallPosition.x + mazeStep.x * copyDirection.x;
        wallPosition.y = wallPosition.y + mazeStep.y * copyDirection.y;
        RaycastHit2D firstHit = Physics2D.Raycast(targetPosition, Vector2.zero, Mathf.Infinity, gameController.getDangerLayer());
        RaycastHit2D secondHit = Physics2D.Raycast(wallPosition, Vector2.zero, Mathf.Infinity, mazeController.getWallLayer());
        if (!firstHit && !secondHit)               
        {
            float angle;
            if (copyDirection == Vector2.left) {
                angle = 270;
            } else if (copyDirection == Vector2.right) {
                angle = 90;
            }
            else if (copyDirection == Vector2.up) {
                angle = 180;
            }
            else {
                angle = 0;
            }
            // The clone is given no rotation and shares this cell's parent. Its wave direction
            // comes from the angle passed in below.
            GameObject obj =
                Instantiate(gameObject, targetPosition, Quaternion.Euler(0, 0, 0), transform.parent);
            DangerController dangerToInit = obj.GetComponent<DangerController>();
            dangerToInit.isInitialDanger = false;
            // Initializing at once, before the clone's Start, marks the clone as initialized and
            // starts its own wave at the game's danger speed, so the spread continues cell by
            // cell.
            dangerToInit.initDanger(gameController.getDangerSpeed(), angle);            
        }
    }   
}
