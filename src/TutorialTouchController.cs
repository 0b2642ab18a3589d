/*
 * Turns mouse or first-touch input into taps, double taps and four-way swipes while the tutorial
 * game has started, and handles Escape as the back button. Update records the press point when the
 * button goes down or the touch begins, and sorts the gesture when it is released. The results
 * stay in fields until other code asks for them. getSwipeDirection and getIsDoubleTapPerfomed
 * clear what they return, so each gesture is reported once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class TutorialTouchController : MonoBehaviour
{
    /// <summary>
    /// Holds the last swipe until getSwipeDirection reads it and resets it to Direction.Start.
    /// </summary>
    Direction swipeDirection;

    Vector2 firstPressPos;
    Vector2 secondPressPos;
    Vector2 currentSwipe;

    /// <summary>
    /// Time.time of the last tap; another tap less than a second later sets isDoubleTapPerfomed.
    /// </summary>
    float doubleTapTime;
    bool isDoubleTapPerfomed;

    public TutorialGameController gameController;

    public AudioSource swipeAudioSource;
    public System.Collections.Generic.List<AudioClip> swipeAudioClips;

    public AudioSource buttonsAudioSource;
    /// <summary>
    /// Set by the first swipe and never cleared in this class.
    /// </summary>
    bool wasFirstSwipe;
    
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(gameController.isGameStarted())
        {
            bool isReleased = false;
            //COMPUTER INPUT
            if (Input.GetMouseButtonDown(0))
            {
                firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            if (Input.GetMouseButtonUp(0))
            {
                secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                isReleased = true;
            }


            //MOBILE INPUT
            if (Input.touches.Length > 0)
            {
                // Only the first touch is read; any other fingers are ignored.
                Touch t = Input.GetTouch(0);

                if (t.phase == TouchPhase.Began)
                {
                    firstPressPos = new Vector2(t.position.x, t.position.y);
                }
                if (t.phase == TouchPhase.Ended)
                {
                    secondPressPos = new Vector2(t.position.x, t.position.y);
                    isReleased = true;
                }
            }

            if (isReleased)
            {
                // A release within 0.1 * orthographicSize world units of the press on both axes is a
                // tap. The presses are in screen pixels and the screen is 2 * orthographicSize units
                // high, so that is a twentieth of Screen.height: 96 pixels on a 1920 pixel screen.
                float tapTolerance = Screen.height / 20f;
                if (Mathf.Abs(firstPressPos.x - secondPressPos.x) <= tapTolerance &&
                Mathf.Abs(firstPressPos.y - secondPressPos.y) <= tapTolerance)
                {
                    // Taps at 3.2 s and 3.9 s count as a double tap, but taps at 3.2 s and 4.5 s
                    // do not; each tap starts a new one-second window.
                    if (Time.time < doubleTapTime + 1)
                    {
                        isDoubleTapPerfomed = true;
                    }
                    doubleTapTime = Time.time;
                }
                else
                {
                    currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                    currentSwipe.Normalize();

                    // The larger axis decides the direction, ties going to the horizontal one; an
                    // upward swipe on screen is Front.
                    if (Mathf.Abs(currentSwipe.y) > Mathf.Abs(currentSwipe.x))
                    {
                        if (currentSwipe.y > 0)
                        {
                            swipeDirection = Direction.Front;
                        }
                        else
                        {
                            swipeDirection = Direction.Back;
                        }
                    }
                    else
                    {
                        if (currentSwipe.x > 0)
                        {
                            swipeDirection = Direction.Right;
                        }
                        else
                        {
                            swipeDirection = Direction.Left;
                        }
                    }
                    // The integer Random.Range(0, 4) yields 0 to 3, so swipeAudioClips needs at
                    // least four clips.
                    int swipeAudioIndex = Random.Range(0, 4);//HARDCODE!!!
                    swipeAudioSource.clip = swipeAudioClips[swipeAudioIndex];
                    swipeAudioSource.Play();
                    wasFirstSwipe = true;
                }
            }
        }

        // Escape is checked whether or not the game has started. The scene load and the reset of
        // isRandomStyle wait until the button sound's clip has played through.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            buttonsAudioSource.Play();

            DOTween.Sequence()
                .AppendInterval(buttonsAudioSource.clip.length)
                .AppendCallback(() =>
                {
                    onBackButton();
                    DataManager.Instance.isRandomStyle = 0;
                    DataManager.Instance.SaveParams();
                });
        }
    }

    public Direction getSwipeDirection()
    {
        Direction ret = swipeDirection;
        swipeDirection = Direction.Start;
        return ret;
    }
    public void onBackButton()
    {
        SceneManager.LoadScene("MainScene");
    }
    public bool getIsDoubleTapPerfomed()
    {
        bool ret = isDoubleTapPerfomed;
        isDoubleTapPerfomed = false;
        return ret;
    }
    public bool getWasFirstSwipe()
    {
        return wasFirstSwipe;
    }
}
