using UnityEngine;
using UnityEngine.UI;

public class PlayServicesManager : MonoBehaviour
{
    private bool mWaitingForAuth = false;
    public Button leaderboardButton;

    public static PlayServicesManager Instance { get; set; }

    void Awake()
    {
        // A manager made by a new load of its scene replaces the one kept from before, whose
        // leaderboard button went with that scene.
        if (Instance != null && Instance != this)
            Destroy(Instance.gameObject);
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
        // Prevents starting another sign-in while one is pending. After a failure the flag stays
        // set, so sign-in is asked for again only by the manager of the scene's next load.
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
                if (success)
                {
                    mWaitingForAuth = false;
                    leaderboardButton.interactable = true;
                }
            });
        }
    }

    
}
