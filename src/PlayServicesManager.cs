using UnityEngine;
using UnityEngine.UI;

public class PlayServicesManager : MonoBehaviour
{
    private bool mWaitingForAuth = false;
    public Button leaderboardButton;

    public static PlayServicesManager Instance { get; set; }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Each new instance's Awake replaces Instance.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (!Social.localUser.authenticated)
        {
            leaderboardButton.interactable = false;
        }

        // Makes Play Games the Social platform, so later Social calls go through it.
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    // Update is called once per frame
    void Update()
    {
        // Prevents starting another sign-in while one is pending. After a failure the flag clears,
        // so sign-in is retried on the next frame.
        if (mWaitingForAuth)
        {
            return;
        }
        if (!Social.localUser.authenticated)
        {
            // Authenticate
            mWaitingForAuth = true;
            Social.localUser.Authenticate(success =>
            {
                mWaitingForAuth = false;
                if (success)
                {
                    leaderboardButton.interactable = true;
                }
            });
        }
    }

    
}
