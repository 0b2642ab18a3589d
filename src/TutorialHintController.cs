/*
 * Shows swipe and double-tap hints while the tutorial actor moves through hint triggers. Update
 * polls the game controller to show the first "Left" hint when the countdown ends and to hide
 * every hint at the end. The trigger callbacks pick the hint for the current trigger, and Update
 * plays it after 2 seconds there. Once the touch controller reports the first swipe, leaving a
 * trigger hides and resets the hint.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialHintController : MonoBehaviour {
    bool isInHintPoint;
    float countdown;
    public GameObject mainHintObject;
    public GameObject doubleTapHintObject;
    bool isAnimationStarted;
    string animationName = string.Empty;
    bool gameStarted;
    bool wasFirstSwipe;

	void Start () {

	}
	
	void Update () {
        if (!gameStarted) {
            // Clearing the name and setting it again restarts the animation from its start.
            if (GameObject.Find("GameController").GetComponent<TutorialGameController>().isGameStarted()) {
                mainHintObject.SetActive(true);
                mainHintObject.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = string.Empty;
                mainHintObject.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "Left";
                gameStarted = true;
            }
        } else {
            if (GameObject.Find("GameController").GetComponent<TutorialGameController>().isGameFinished()) {
                mainHintObject.SetActive(false);
                doubleTapHintObject.SetActive(false);
            }
        }

		// The hint only appears once the actor has stayed 2 seconds in the trigger, and it starts
		// only once per stay.
		if (isInHintPoint)
		{
            countdown += Time.deltaTime;

            if(countdown >= 2 && !isAnimationStarted)
            {
                isAnimationStarted = true;
                mainHintObject.SetActive(true);
                mainHintObject.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = string.Empty;
                mainHintObject.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = animationName;
            }
        } 
        else if(wasFirstSwipe)
        {
            isAnimationStarted = false;
            countdown = 0;
            mainHintObject.SetActive(false);
        }

        // The first swipe hides the first hint, unless a timed hint is already playing.
        if (!wasFirstSwipe && !isAnimationStarted && GameObject.Find("TouchController").GetComponent<TutorialTouchController>().getWasFirstSwipe())
        {
            wasFirstSwipe = true;
            mainHintObject.SetActive(false);
            mainHintObject.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = string.Empty;
            isAnimationStarted = false;   
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.name.Contains("hintPrefab"))
        {
            isInHintPoint = true;

            // Layers 13 to 16 choose the swipe animation. Layer 17 shows the double-tap hint at
            // once and turns off the timed swipe hint.
            switch (coll.gameObject.layer)
            {
                case 13:
                    doubleTapHintObject.SetActive(false);
                    animationName = "Down";
                    break;
                case 14:
                    doubleTapHintObject.SetActive(false);
                    animationName = "Up";
                    break;
                case 15:
                    doubleTapHintObject.SetActive(false);
                    animationName = "Left";
                    break;
                case 16:
                    doubleTapHintObject.SetActive(false);
                    animationName = "Right";
                    break;
                case 17:
                    isInHintPoint = false;
                    doubleTapHintObject.SetActive(true);
                    mainHintObject.SetActive(false);
                    doubleTapHintObject.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = string.Empty;
                    doubleTapHintObject.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "animation";
                    break;
                default:
                    break;
            }
            
        }
    }

	private void OnTriggerExit2D(Collider2D coll)
	{
        if (coll.gameObject.name.Contains("hintPrefab"))
        {
            isInHintPoint = false;
            doubleTapHintObject.SetActive(false);
        }
	}

}
