// Does Unity's part for the game's scripts: registers the scenes, builds each one's objects when it
// loads (Scenes.cs), runs the frames and feeds the player's input from typed commands, one a line,
// read from standard input or from the file named as the argument, until the end or until the
// game quits. --seed N seeds Random.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Spine.Unity;
using UmbraEvolution;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    static readonly Vector2 SCREEN_CENTRE = new Vector2(540, 960);
    const float SWIPE_LENGTH = 300;

    public static int Main(string[] args)
    {
        int seed = Environment.TickCount;
        string file = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed")
            {
                seed = int.Parse(args[++i]);
            }
            else
            {
                file = args[i];
            }
        }
        start(seed);
        TextReader input = file == null ? Console.In : new StreamReader(file);
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            command(line);
        }
        return 0;
    }

    /// <summary>
    /// Starts the engine anew with the seven scenes, then loads MainScene.
    /// </summary>
    public static void start(int seed)
    {
        Engine.reset();
        UnityEngine.Random.InitState(seed);
        Screen.width = 1080;
        Screen.height = 1920;
        Scenes.register();
        SceneManager.LoadScene("MainScene");
        Engine.step();
    }

    /// <summary>
    /// Runs one command, then the frames until its input is handled.
    /// </summary>
    public static void command(string line)
    {
        string[] words = line.Trim().Split(' ', 3);
        switch (words[0])
        {
            case "":
                break;
            case "click":
                if (!Engine.click(words[1]))
                {
                    Console.WriteLine("nothing here has " + words[1]);
                }
                frames(1);
                break;
            case "swipe":
                Vector2 way = words[1] == "left" ? Vector2.left : words[1] == "right" ? Vector2.right : words[1] == "up" ? Vector2.up : Vector2.down;
                Engine.press(SCREEN_CENTRE);
                frames(3);
                Engine.release(SCREEN_CENTRE + way * SWIPE_LENGTH);
                frames(2);
                break;
            case "tap":
                Engine.press(SCREEN_CENTRE);
                frames(1);
                Engine.release(SCREEN_CENTRE);
                frames(2);
                break;
            case "back":
                Engine.pressKey(KeyCode.Escape);
                frames(2);
                break;
            case "wait":
                frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.FRAME_TIME));
                break;
            case "type":
            case "slide":
                GameObject target = GameObject.Find(words[1]);
                InputField input = target?.GetComponentInChildren<InputField>();
                Slider slider = target?.GetComponent<Slider>();
                if (words[0] == "type" && input != null)
                {
                    input.text = words[2];
                }
                else if (words[0] == "slide" && slider != null)
                {
                    slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                }
                else
                {
                    Console.WriteLine("nothing here has " + (words[0] == "type" ? "an input field" : "a slider") + " at " + words[1]);
                }
                frames(1);
                break;
            case "look":
                look();
                break;
            default:
                Console.WriteLine("commands: click METHOD, swipe left|right|up|down, tap, back, wait SECONDS, type OBJECT TEXT, slide OBJECT VALUE, look");
                break;
        }
    }

    static void frames(int count)
    {
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.step();
        }
    }

    /// <summary>
    /// The scene's name; its active texts (with the x of each letter where a mesh effect moves
    /// them), buttons (with their sprite, "(off)" while not interactable), input fields (under the
    /// name of the object above them) and tutorial hints (with their animation); in a maze scene,
    /// the maze: # wall, . open, @ actor, * item, ~ hazard, M mailbox.
    /// </summary>
    static void look()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            string letters = text.GetComponent<BaseMeshEffect>() == null ? "" : " (letters at x "
                + string.Join(" ", Enumerable.Range(0, text.mesh.Count / 6).Select(i => text.mesh[i * 6].position.x.ToString("0.##", CultureInfo.InvariantCulture))) + ")";
            Console.WriteLine(text.gameObject.name + ": " + text.text + letters);
        }
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            Console.WriteLine(button.gameObject.name + ": " + button.GetComponent<Image>()?.sprite?.name + (button.interactable ? "" : " (off)"));
        }
        foreach (InputField field in UnityEngine.Object.FindObjectsOfType<InputField>())
        {
            Console.WriteLine((field.transform.parent ?? field.transform).gameObject.name + ": " + field.text);
        }
        foreach (string hint in new[] { "MainHint", "DoubleTapHint" })
        {
            SkeletonAnimation animation = GameObject.Find(hint)?.GetComponent<SkeletonAnimation>();
            if (animation != null)
            {
                Console.WriteLine(hint + ": " + animation.AnimationName);
            }
        }
        GameObject mazeObject = GameObject.Find("MazeController");
        MazeController maze = mazeObject?.GetComponent<MazeController>();
        TutorialMazeController tutorialMaze = mazeObject?.GetComponent<TutorialMazeController>();
        bool[,] matrix = maze != null ? maze.getMazeMatrix() : tutorialMaze?.getMazeMatrix();
        if (matrix == null)
        {
            return;
        }
        MazeGenerator generator = maze != null ? maze.getMazeGenerator() : tutorialMaze.getMazeGenerator();
        Vector2 actor = GameObject.Find("Actor").transform.position;
        float tile = generator.mazeTileWidthAndLength;
        for (int row = matrix.GetLength(0) - 1; row >= -1; row--)
        {
            var line = new StringBuilder();
            for (int column = 0; column < matrix.GetLength(1); column++)
            {
                Vector2 centre = generator.mazePosition + new Vector2(column, row) * tile;
                line.Append(Vector2.Distance(actor, centre) < tile / 2 ? '@'
                    : at(centre, Scenes.DANGER_LAYER) ? '~'
                    : at(centre + new Vector2(0, 0.3f), Scenes.ITEM_LAYER) ? '*'
                    : at(centre, Scenes.FINISH_LAYER) ? 'M'
                    : row < 0 ? ' '
                    : matrix[row, column] ? '#' : '.');
            }
            Console.WriteLine(line.ToString().TrimEnd());
        }
    }

    static bool at(Vector2 point, int layer) => Physics2D.Raycast(point, Vector2.zero, Mathf.Infinity, 1 << layer);
}
