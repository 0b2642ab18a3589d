/*
 * Shows the win screen after a level. It applies the sound setting and displays the level number.
 * For an authenticated player it reports an achievement at levels 5, 10, 25, 50 and 100. Two saved
 * flags decide whether the rate-us panel opens, and an interstitial ad is requested on every even
 * level. The panel's buttons update those flags and save them, and each button waits for its click
 * sound before acting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using KHD;

public class CanvasWinScreenScript : MonoBehaviour {
	
	public Text scoreText;
	public AudioSource buttonsAudioSource;
	public GameObject rateUsPanel;

	// Use this for initialization
	void Start () {
        if (DataManager.Instance.isSoundOn == 1) {			
			AudioListener.volume = 1;
		} else {
			AudioListener.volume = 0;
		}
		int activeLevel = DataManager.Instance.activeLevel;			
		scoreText.text = Mathf.Max (0, activeLevel).ToString ();
        if (Social.localUser.authenticated)
        {
            switch (activeLevel)
            {
                case 5:
                    {
                        Social.ReportProgress("ACHIEVEMENT_DELIVERED_LETTERS_5_ID", 100, null);
                        break;
                    }

                case 10:
                    {
                        Social.ReportProgress("ACHIEVEMENT_DELIVERED_LETTERS_10_ID", 100, null);
                        break;
                    }

                case 25:
                    {
                        Social.ReportProgress("ACHIEVEMENT_DELIVERED_LETTERS_25_ID", 100, null);
                        break;
                    }

                case 50:
                    {
                        Social.ReportProgress("ACHIEVEMENT_DELIVERED_LETTERS_50_ID", 100, null);
                        break;
                    }

                case 100:
                    {
                        Social.ReportProgress("ACHIEVEMENT_DELIVERED_LETTERS_100_ID", 100, null);
                        break;
                    }
            }
        }

		// Once the panel is closed or rated, it never shows again. Before any delay it appears at
		// every tenth level, such as 10, 20 and 30. After Later it appears at 10, 40, 70 and so
		// on, because (level - 10) % 30 must be 0.
		if (DataManager.Instance.wasRateUsClosed == 0)
		{
		    if (DataManager.Instance.wasRateUsDelayed == 0) 
		    {
		        if (activeLevel % 10 == 0 && activeLevel != 0)
		        {
		            rateUsPanel.SetActive(true);
		        }
		    }
		    else
		    {
		        if ((activeLevel - 10) % 30 == 0 && activeLevel != 0)
		        {
		            rateUsPanel.SetActive(true);
		        }
		    }
		}

	    // Level 0 counts as even, so it also requests an ad.
	    if (activeLevel%2 == 0)
	    {    
            ShowAd();
	    }

	}

    public void ShowAd()
    {        
        FyberManager.Instance.ShowInterstitial();
    }

	// Update is called once per frame
	void Update () {
		
	}

	public void onWinButton () {
		buttonsAudioSource.Play();				
		DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() => {						
			SceneManager.LoadScene("GameScene");
		});		
	}

	public void onClosePopUpButton () {
		
		rateUsPanel.SetActive(false);
		// Close stops the panel for good, while Later only switches it to the sparser schedule.
		DataManager.Instance.wasRateUsClosed = 1;
		DataManager.Instance.SaveParams();
		buttonsAudioSource.Play();				
		DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() => {						
			
		});		
	}

	public void onLaterPopUpButton () {		
		rateUsPanel.SetActive(false);		
		DataManager.Instance.wasRateUsDelayed = 1;
		DataManager.Instance.SaveParams();
		buttonsAudioSource.Play();				
		DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() => {						
			
		});		
	}

	public void onRatePopUpButton () {
		FlurryAnalytics.Instance.LogEventWithParameters ("Rate us on pop-up clicked", new Dictionary<string, string>{ { "Levels played", DataManager.Instance.levelsPlayed.ToString () }, { "Player record", DataManager.Instance.bestScore.ToString () } });
		buttonsAudioSource.Play();				
		DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() => {						
			// Unlike the other pop-up buttons, this one keeps the panel up and saves the flag only
			// after the click sound, just before the store page opens.
			rateUsPanel.SetActive(false);
			DataManager.Instance.wasRateUsClosed = 1;
			DataManager.Instance.SaveParams();
			Application.OpenURL("market://details?id=by.belrolio.mailpigeon");
		});		
	}


}
