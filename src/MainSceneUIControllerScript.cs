/*
 * Drives the main menu. On start it logs an analytics event with the saved play count and best
 * score, applies the saved sound setting to the global listener volume and the mute icon, and sets
 * the background from the saved theme, first picking a random theme when the saved flag asks for
 * one. Every button handler plays the shared click sound and uses a tween sequence to wait the
 * clip's length before acting, so the click is heard before a scene load, the leaderboard, a link
 * or quitting. Escape arms the random-theme flag, saves and quits the same way. All persistent
 * state lives in DataManager.Instance and is written with SaveParams.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using KHD;
using UnityEngine.UI;

public class MainSceneUIControllerScript : MonoBehaviour
{

    /// <summary>
    /// Shows the theme backdrop; sprites needs an entry at each of indices 0 to 2, one for each
    /// theme case in Start.
    /// </summary>
    public SpriteRenderer background;

    public Sprite soundOn;
    public Sprite soundOff;
    public Button muteButton;

    public List<Sprite> sprites;

    /// <summary>
    /// Plays the click sound; its clip must be set, since every handler reads clip.length for the
    /// delay.
    /// </summary>
    public AudioSource buttonsAudioSource;

    // Use this for initialization
    void Start()
    {
        // Start runs on each load of this scene, so the event is sent every time the menu opens,
        // not once per launch.
        KHD.FlurryAnalytics.Instance.LogEventWithParameters("App start", new System.Collections.Generic.Dictionary<string, string>()
        {
            {"Levels played", DataManager.Instance.levelsPlayed.ToString() },
            {"Players record", DataManager.Instance.bestScore.ToString() }
        });

        if (DataManager.Instance.isSoundOn == 1)
        {
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.volume = 0f;
        }
        updateMuteButton(DataManager.Instance.isSoundOn);

        if (DataManager.Instance.isRandomStyle == 1)
        {
            // Random.Range with int bounds excludes the upper one, so the theme is 0, 1 or 2;
            // clearing the flag and saving keeps that theme until the flag is armed again.
            DataManager.Instance.theme = Random.Range(0, 3);
            DataManager.Instance.isRandomStyle = 0;
            DataManager.Instance.SaveParams();
        }

        // A theme that matches none of the three cases leaves the background sprite as it was set
        // in the scene.
        switch (DataManager.Instance.theme)
        {
            case (int)ThemeType.A:
                background.sprite = sprites[0];
                break;
            case (int)ThemeType.B:
                background.sprite = sprites[1];
                break;
            case (int)ThemeType.C:
                background.sprite = sprites[2];
                break;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Arms a fresh random theme for the next run of Start, then saves before the delayed
            // quit.
            DataManager.Instance.isRandomStyle = 1;
            DataManager.Instance.SaveParams();
            onQuitButton();
        }
    }

    public void onButtonPlayClick()
    {
        buttonsAudioSource.Play();

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(buttonsAudioSource.clip.length).AppendCallback(delegate ()
        {
            // Only a saved isFirstStart of 0 goes straight to the game scene; any other value
            // loads the tutorial scene.
            if (DataManager.Instance.isFirstStart == 0)
            {
                SceneManager.LoadScene("GameScene");
            }
            else
            {
                SceneManager.LoadScene("TutorialScene");
            }
        });
    }

    public void onButtonLeaderboardClick()
    {
        buttonsAudioSource.Play();

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(buttonsAudioSource.clip.length).AppendCallback(delegate ()
        {
            Social.ShowLeaderboardUI();
        });
    }

    public void onButtonRateUsClick()
    {
        buttonsAudioSource.Play();

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(buttonsAudioSource.clip.length).AppendCallback(delegate ()
        {
            Application.OpenURL("market://details?id=com.example.mailpigeon");
        });
    }

    public void onButtonSettingsClick()
    {
        buttonsAudioSource.Play();

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(buttonsAudioSource.clip.length).AppendCallback(delegate ()
        {
            SceneManager.LoadScene("SettingsScene");
        });
    }

    void onQuitButton()
    {
        buttonsAudioSource.Play();

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(buttonsAudioSource.clip.length).AppendCallback(delegate ()
        {
            Application.Quit();
        });
    }

    public void onMuteButton()
    {
        buttonsAudioSource.Play();
        Sequence sequence = DOTween.Sequence();
        // The setting flips only after the click delay, so the click itself plays at the old
        // volume; two taps within one delay queue two toggles and cancel out.
        sequence.AppendInterval(buttonsAudioSource.clip.length).AppendCallback(delegate ()
        {
            if (DataManager.Instance.isSoundOn == 1)
            {
                DataManager.Instance.isSoundOn = 0;
            }
            else
            {
                DataManager.Instance.isSoundOn = 1;
            }
            DataManager.Instance.SaveParams();
            updateMuteButton(DataManager.Instance.isSoundOn);

            if (DataManager.Instance.isSoundOn == 1)
            {
                AudioListener.volume = 1f;
            }
            else
            {
                AudioListener.volume = 0f;
            }
        });
    }

    void updateMuteButton(int isSoundOn)
    {
        // Any value other than 1 shows the sound-off sprite, which matches how Start and
        // onMuteButton set the volume.
        if (isSoundOn == 1)
        {
            muteButton.GetComponent<Image>().sprite = soundOn;
        }
        else
        {
            muteButton.GetComponent<Image>().sprite = soundOff;
        }
    }
}
