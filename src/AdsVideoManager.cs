/*
 * Drives the rewarded-video offer. On Awake it shows a spinning progress indicator and requests a
 * rewarded video from the Fyber SDK. While the object is enabled, the SDK callbacks decide whether
 * the continue button can be used. An available ad is kept until ShowVideo starts it. If the ad
 * finishes with the CLOSE_FINISHED message, the level and item count held by the death screen are
 * copied back into DataManager and saved, and the game scene is reloaded. Any response to the
 * request hides the indicator.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using FyberPlugin;

public class AdsVideoManager : MonoBehaviour
{    
    public Button continueButton;
    public Image progressBar;
    public int rotationSpeed = 500;       
    /// <summary>
    /// Holds the ad from the last availability callback. It is cleared when no ad is available or
    /// once the ad is started, so each ad is shown at most once.
    /// </summary>
    Ad rewardedVideoAd;  
    void Awake() {
        progressBar.GetComponent<Image>().enabled = true;
        RewardedVideoRequester.Create()
        .NotifyUserOnCompletion(false)
        .Request();        
    }

    private void OnEnable()
    {
        // These subscriptions are paired with those in OnDisable, so a disabled or destroyed
        // object stops receiving the static SDK callbacks.
        FyberCallback.AdFinished += OnAdFinished;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.RequestFail += OnRequestFail;
    }

    private void OnDisable()
    {
        FyberCallback.AdFinished -= OnAdFinished;
        FyberCallback.AdNotAvailable -= OnAdNotAvailable;
        FyberCallback.AdAvailable -= OnAdAvailable;
        FyberCallback.RequestFail -= OnRequestFail;
    }

    private void OnAdNotAvailable(AdFormat adFormat)
    {
        progressBar.GetComponent<Image>().enabled = false;
        switch (adFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                rewardedVideoAd = null;
                continueButton.interactable = false;
                break;            
        }
    }

    private void OnAdAvailable(Ad ad)
    {  
        progressBar.GetComponent<Image>().enabled = false;       
        switch (ad.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                rewardedVideoAd = ad;
                continueButton.interactable = true;
                break;            
        }
    }

    private void OnRequestFail(RequestError error)
    {
        progressBar.GetComponent<Image>().enabled = false;
        Debug.Log("OnRequestError: " + error.Description);
    }

    private void OnAdFinished(AdResult result)
    {
        switch (result.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                {
                    Debug.Log("rewarded video closed with result: " + result.Status + "and message: " + result.Message);
                    switch (result.Message)
                    {
                        case "CLOSE_FINISHED":
                            // The death screen zeroed these values in DataManager when it started,
                            // so they are restored from its saved copies before the reload.
                            DataManager.Instance.activeLevel = CanvasDeadScreenScript.Instance.getActiveLevel();
                            DataManager.Instance.itemCount = CanvasDeadScreenScript.Instance.getItemCount();
                            DataManager.Instance.SaveParams();
                            SceneManager.LoadScene("GameScene");  
                            break;

                        default:
                            continueButton.enabled = false;
                            progressBar.GetComponent<Image>().enabled = false;
                            break;
                    }
                }
                break;            
        }
    }

    public void ShowVideo()
    {        
        // Does nothing if no ad has arrived yet or the ad was already started.
        if (rewardedVideoAd != null) {
            rewardedVideoAd.Start();
            rewardedVideoAd = null;
        }       
    }

    public void Update()
    {        
        progressBar.transform.Rotate(new Vector3(0, 0, 1), Time.deltaTime * rotationSpeed);    
    }
           
}
