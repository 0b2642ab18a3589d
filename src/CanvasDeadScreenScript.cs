/*
 * Runs the death screen. On Start it keeps a copy of the level reached and the item count, then
 * resets both in DataManager and saves. Leaving by the back or retry button therefore starts
 * fresh, unless a completed rewarded video restores the values through getActiveLevel and
 * getItemCount. Start also picks the background by theme, hides the extra buttons on first start,
 * updates and reports the best score, and chooses a localization language from the device locale.
 * Each button plays its click sound and waits the clip's length in a DOTween sequence before
 * acting.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using KHD;


public class CanvasDeadScreenScript : MonoBehaviour {
	/// <summary>
	/// Set in Awake so other scripts, such as the video manager, can read the saved copies. It
	/// refers to the most recently awakened instance.
	/// </summary>
	public static CanvasDeadScreenScript Instance{ get; set; }	
	public Text scoreText;	
	public Text bestScoreText;
	public SpriteRenderer background;
	public List<Sprite> sprites;
	public AudioSource buttonsAudioSource;
	public GameObject continueButton;
	public GameObject rateButton;
	public GameObject shareButton;
	public GameObject progressBar;
	public Text continueText;
	/// <summary>
	/// Level and item count as they were at death, kept here after the DataManager copies are
	/// reset.
	/// </summary>
	private int tempScore;
	private int tempItemCount;
	// Use this for initialization
	void Awake () {
		Instance = this;	
	}

	void Start () {
		if (DataManager.Instance.isSoundOn == 1) {			
			AudioListener.volume = 1;
		} else {
			AudioListener.volume = 0;
		}
		int activeLevel = DataManager.Instance.activeLevel;	
		tempScore = activeLevel;
		tempItemCount = DataManager.Instance.itemCount;
		DataManager.Instance.activeLevel = 0;
		DataManager.Instance.itemCount = 0;
		DataManager.Instance.SaveParams ();
		// A negative level is displayed as 0.
		scoreText.text = Mathf.Max (0, activeLevel).ToString ();
        // Sprites are indexed by theme value. A theme other than A, B or C leaves the background
        // unchanged.
        switch (DataManager.Instance.theme)
        {
            case (int)ThemeType.A:
                background.sprite = sprites[(int)ThemeType.A];
                break;
            case (int)ThemeType.B:
                background.sprite = sprites[(int)ThemeType.B];
                break;
            case (int)ThemeType.C:
                background.sprite = sprites[(int)ThemeType.C];
                break;
        }
        if (DataManager.Instance.isFirstStart == 1) {
			continueButton.SetActive(false);
			rateButton.SetActive(false);
			shareButton.SetActive(false);
			progressBar.SetActive(false);
		}		
		// Uses the local activeLevel read before the reset, so the zero saved above does not
		// affect the record check.
		if (activeLevel > DataManager.Instance.bestScore) {
			DataManager.Instance.bestScore = activeLevel;
			DataManager.Instance.SaveParams ();
		}
		bestScoreText.text = "best: " + DataManager.Instance.bestScore;
		Social.ReportScore (DataManager.Instance.bestScore, "LEADERBOARD_BEST_SCORE_ID", null);
        LanguageManager languageManager = LanguageManager.Instance;
        // Subscribed before ChangeLanguage is called below, so the continue text can follow that
        // change. OnDestroy removes the handler.
        languageManager.OnChangeLanguage += OnChangeLanguage;
        string currentLanguage = PreciseLocale.GetLanguage();
        // Portuguese and Chinese keep the bare language code unless the full locale ID is exactly
        // pt-BR or zh-CHS.
        switch (currentLanguage)
        {
            case "pt":
                {
                    if (PreciseLocale.GetLanguageID() == "pt-BR")
                    {
                        currentLanguage = "pt-BR";
                    }
                }
                break;
            case "zh":
                {
                    if (PreciseLocale.GetLanguageID() == "zh-CHS")
                    {
                        currentLanguage = "zh-CHS";
                    }
                }
                break;
        }
        languageManager.ChangeLanguage(currentLanguage);
    }

    void OnChangeLanguage(LanguageManager languageManager)
    {
        continueText.text = languageManager.GetTextValue("Pigeon.Continue");

    }

	
	// Update is called once per frame
	void Update () {

	}

    void OnDestroy()
    { 
        // Skips the unsubscribe when no language manager exists.
        if (LanguageManager.HasInstance)
        {
            LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
    }

    public void onBackButton()
    {
        DataManager.Instance.activeLevel = 0;
        DataManager.Instance.itemCount = 0;
        DataManager.Instance.SaveParams();
        buttonsAudioSource.Play();
        DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() => {
            SceneManager.LoadScene("MainScene");
        });
    }

	public void onRetryButton(){
		buttonsAudioSource.Play ();
		DataManager.Instance.activeLevel = 0;
		DataManager.Instance.itemCount = 0;
		DataManager.Instance.SaveParams ();
		// The resets are saved immediately, while the scene load waits for the click sound.
		// Players on their first start go to the tutorial instead of the game.
		DOTween.Sequence ().AppendInterval (buttonsAudioSource.clip.length).AppendCallback(() => {            
            if (DataManager.Instance.isFirstStart == 0) {
				SceneManager.LoadScene("GameScene");
			} else {
				SceneManager.LoadScene("TutorialScene");
			}
		});
	}

	public void onRateUsButton() {
		buttonsAudioSource.Play ();
		DOTween.Sequence ().AppendInterval (buttonsAudioSource.clip.length).AppendCallback(() => {
			Application.OpenURL ("market://details?id=by.belrolio.mailpigeon");
		});
	}

	public void onShareButton() {
		FlurryAnalytics.Instance.LogEventWithParameters ("Share on death screen clicked", new Dictionary<string, string>{ { "Levels played", DataManager.Instance.levelsPlayed.ToString () }, { "Player record", DataManager.Instance.bestScore.ToString () } });
		buttonsAudioSource.Play ();
		DOTween.Sequence ().AppendInterval (buttonsAudioSource.clip.length).AppendCallback(() => {
			
		});
	}

	public void onContinueButton () {
		buttonsAudioSource.Play();				
		DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() => {						
			
		});		
	}

	/// <summary>
	/// Read by the video manager after a completed rewarded video to restore progress.
	/// </summary>
	public int getActiveLevel(){
		return tempScore;
	}

	public int getItemCount(){
		return tempItemCount;
	}
}
