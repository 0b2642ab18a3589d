/*
 * One shared instance serves every caller; it is built on the first read of Instance and built
 * again, reading PlayerPrefs afresh, after Instance is set to null. Fields changed in memory reach
 * PlayerPrefs only when SaveParams is called, so an edit is lost from the next load unless it is
 * saved first. The tutorial maze is a static grid parsed once from text rows, separate from the
 * instance and never saved.
 */
using UnityEngine;

/// <summary>
/// Settings and progress. Loaded from PlayerPrefs when made, saved by SaveParams under the fields'
/// own names; levelsPlayedThisSession lives for the run only.
/// </summary>
public class DataManager
{
    private static DataManager instance;

    public static DataManager Instance
    {
        get
        {
            // Also runs after Instance has been set to null, so the next read reloads every saved
            // value from PlayerPrefs.
            if (instance == null)
            {
                instance = new DataManager();
            }
            return instance;
        }
        // Replaces the shared instance; every later read of Instance returns this value until it
        // is set again.
        set { instance = value; }
    }

    /// <summary>
    /// Flags and counters are ints because PlayerPrefs stores only ints, floats and strings;
    /// isSoundOn and isFirstStart default to 1, the others to 0.
    /// </summary>
    public int isSoundOn;
    public int isFirstStart;
    public int isRandomStyle;
    public int theme;
    public int bestScore;
    public int activeLevel;
    public int itemCount;
    public int levelsPlayed;
    /// <summary>
    /// Neither read in the constructor nor written by SaveParams, so each new instance starts it at
    /// 0.
    /// </summary>
    public int levelsPlayedThisSession;
    public int wasRateUsClosed;
    public int wasRateUsDelayed;

    // Tuning values; the defaults are those Proto.ResetButton restores.
    public float dangerStartDelay;
    /// <summary>
    /// Speeds come in min and max pairs; the defaults run from 1.5 to 4 for the danger and from 2
    /// to 4 for the actor.
    /// </summary>
    public float dangerSpeedMin;
    public float actorSpeedMin;
    public float dangerSpeedMax;
    public float actorSpeedMax;
    public int difficulty1rooms;
    public int difficulty2rooms;
    public int difficulty3rooms;
    public float controlTolerance;
    public int mazeColCountMin;

    /// <summary>
    /// The tutorial maze, [row, column], true for a wall; row 0 is at the bottom.
    /// </summary>
    public static bool[,] TUTORIAL_MAZE_MATRIX = parseMaze(
        "#############",
        "#.#.#...#.#.#",
        "#######.#####",
        "#.#.#.#.#.#.#",
        "#######.#####",
        "#.#.#.#.#.#.#",
        "#############",
        "#.#.#.#...#.#",
        "#######.#.###",
        "#.......#.#.#",
        "#.#######.###",
        "#...#.#.#.#.#",
        "###.#####.###",
        "#...#.#.#.#.#",
        "#.###########",
        "#.#.#.#.#.#.#",
        "#.###########",
        "#.....#.#.#.#",
        "#############");

    /// <summary>
    /// GetInt and GetFloat return the default given here when the key is missing.
    /// </summary>
    public DataManager()
    {
        isSoundOn = PlayerPrefs.GetInt("isSoundOn", 1);
        isFirstStart = PlayerPrefs.GetInt("isFirstStart", 1);
        isRandomStyle = PlayerPrefs.GetInt("isRandomStyle", 0);
        theme = PlayerPrefs.GetInt("theme", 0);
        bestScore = PlayerPrefs.GetInt("bestScore", 0);
        activeLevel = PlayerPrefs.GetInt("activeLevel", 0);
        itemCount = PlayerPrefs.GetInt("itemCount", 0);
        levelsPlayed = PlayerPrefs.GetInt("levelsPlayed", 0);
        wasRateUsClosed = PlayerPrefs.GetInt("wasRateUsClosed", 0);
        wasRateUsDelayed = PlayerPrefs.GetInt("wasRateUsDelayed", 0);
        dangerStartDelay = PlayerPrefs.GetFloat("dangerStartDelay", 3f);
        dangerSpeedMin = PlayerPrefs.GetFloat("dangerSpeedMin", 1.5f);
        actorSpeedMin = PlayerPrefs.GetFloat("actorSpeedMin", 2f);
        dangerSpeedMax = PlayerPrefs.GetFloat("dangerSpeedMax", 4f);
        actorSpeedMax = PlayerPrefs.GetFloat("actorSpeedMax", 4f);
        difficulty1rooms = PlayerPrefs.GetInt("difficulty1rooms", 5);
        difficulty2rooms = PlayerPrefs.GetInt("difficulty2rooms", 10);
        difficulty3rooms = PlayerPrefs.GetInt("difficulty3rooms", 15);
        controlTolerance = PlayerPrefs.GetFloat("controlTolerance", 1f);
        mazeColCountMin = PlayerPrefs.GetInt("mazeColCountMin", 11);
    }

    /// <summary>
    /// Each key here must be the same string the constructor reads, or a saved value is never
    /// loaded back.
    /// </summary>
    public void SaveParams()
    {
        PlayerPrefs.SetInt("isSoundOn", isSoundOn);
        PlayerPrefs.SetInt("isFirstStart", isFirstStart);
        PlayerPrefs.SetInt("isRandomStyle", isRandomStyle);
        PlayerPrefs.SetInt("theme", theme);
        PlayerPrefs.SetInt("bestScore", bestScore);
        PlayerPrefs.SetInt("activeLevel", activeLevel);
        PlayerPrefs.SetInt("itemCount", itemCount);
        PlayerPrefs.SetInt("levelsPlayed", levelsPlayed);
        PlayerPrefs.SetInt("wasRateUsClosed", wasRateUsClosed);
        PlayerPrefs.SetInt("wasRateUsDelayed", wasRateUsDelayed);
        PlayerPrefs.SetFloat("dangerStartDelay", dangerStartDelay);
        PlayerPrefs.SetFloat("dangerSpeedMin", dangerSpeedMin);
        PlayerPrefs.SetFloat("actorSpeedMin", actorSpeedMin);
        PlayerPrefs.SetFloat("dangerSpeedMax", dangerSpeedMax);
        PlayerPrefs.SetFloat("actorSpeedMax", actorSpeedMax);
        PlayerPrefs.SetInt("difficulty1rooms", difficulty1rooms);
        PlayerPrefs.SetInt("difficulty2rooms", difficulty2rooms);
        PlayerPrefs.SetInt("difficulty3rooms", difficulty3rooms);
        PlayerPrefs.SetFloat("controlTolerance", controlTolerance);
        PlayerPrefs.SetInt("mazeColCountMin", mazeColCountMin);
        // Writes PlayerPrefs to storage now instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// One line a row, row 0 first; '#' is a wall.
    /// </summary>
    private static bool[,] parseMaze(params string[] rows)
    {
        // The width comes from the first row: a longer later row throws IndexOutOfRangeException,
        // and a shorter one leaves its remaining slots false, that is open.
        bool[,] maze = new bool[rows.Length, rows[0].Length];
        for (int i = 0; i < rows.Length; i++)
        {
            for (int j = 0; j < rows[i].Length; j++)
            {
                // Any character other than '#' is open, so "#.#" gives true, false, true; in the
                // tutorial rows the cells sit at odd indices and the even indices between them are
                // wall slots.
                maze[i, j] = rows[i][j] == '#';
            }
        }
        return maze;
    }
}
