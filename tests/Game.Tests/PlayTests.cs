/*
 * Drives the tutorial and game scenes with host commands (swipes, taps and waits) and checks where
 * the actor stops, what the maze matrix holds, which scene follows and what DataManager keeps.
 * walk and driftingTap turn a gesture into a run of 0.04 s waits. findWay is a breadth-first
 * search over the matrix. It plans a route to the exit and checks that the hazard cells form a
 * region reachable from the entry. Values set on DataManager.Instance before a scene loads shape
 * that scene.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class PlayTests : HostTest
{
    /// <summary>
    /// Found again on every read, so it follows whichever scene is loaded.
    /// </summary>
    static Transform actor => GameObject.Find("Actor").transform;

    /// <summary>
    /// Swipes, then lets the actor run until it stands still.
    /// </summary>
    static void walk(string way)
    {
        run("swipe " + way);
        Vector2 last;
        // The loop stops once a 0.04 s wait leaves the position unchanged, or after 600 waits (24
        // s), so a run that never settles cannot hang the test.
        int frames = 0;
        do
        {
            last = actor.position;
            run("wait 0.04");
        } while ((Vector2)actor.position != last && ++frames < 600);
    }

    /// <summary>
    /// A tap whose finger drifts two pixels that way between the press and the release.
    /// </summary>
    static void driftingTap(Vector2 way)
    {
        // Press and release at the screen centre, 2 px and 0.04 s apart. The tests rely on this
        // counting as a tap and not a swipe.
        Engine.press(new Vector2(540, 960));
        run("wait 0.04");
        Engine.release(new Vector2(540, 960) + way * 2);
        run("wait 0.07");
    }

    [Fact]
    public void theTutorialsWayWinsAndKeepsTheItemLeft()
    {
        run("click onButtonPlayClick", "wait 3.5");
        Assert.Equal("TutorialScene", scene);
        Assert.Equal("Left", find<SkeletonAnimation>("MainHint").AnimationName);
        // These eight swipes follow the tutorial path to the point where the double-tap hint
        // shows.
        foreach (string way in new[] { "left", "down", "right", "down", "left", "down", "right", "down" })
        {
            walk(way);
        }
        Assert.NotNull(GameObject.Find("DoubleTapHint"));
        // Two drifting taps make the double tap the hint asks for, and they must still count as
        // taps despite the drift.
        driftingTap(Vector2.down);
        driftingTap(Vector2.down);
        foreach (string way in new[] { "down", "left", "down" })
        {
            walk(way);
        }
        run("look", "wait 3.5");
        Assert.Equal("WinScene", scene);
        // Winning the tutorial leaves activeLevel at 1 and clears isFirstStart. itemCount 1 is the
        // item the tutorial leaves held.
        Assert.Equal(1, DataManager.Instance.activeLevel);
        Assert.Equal(0, DataManager.Instance.isFirstStart);
        Assert.Equal(1, DataManager.Instance.itemCount);
        // The broken wall stands again in the next tutorial.
        load("TutorialScene");
        Assert.True(find<TutorialMazeController>("MazeController").getMazeMatrix()[6, 7]);
    }

    [Fact]
    public void aHintShowsItsWayWhileTheActorWaitsAtAHintCell()
    {
        // A 20 s hazard delay keeps the hazard from ending the run during the waits below.
        DataManager.Instance.dangerStartDelay = 20;
        run("click onButtonPlayClick", "wait 3.5");
        walk("left");
        // No hint is showing just after arrival. It appears only after about 2 s of waiting at the
        // cell.
        Assert.Null(GameObject.Find("MainHint"));
        run("wait 2.1");
        Assert.Equal("Down", find<SkeletonAnimation>("MainHint").AnimationName);
    }

    [Fact]
    public void wallsStopTurnsAreTakenNearACrossingAndItemsAreNeededAndTakenOnce()
    {
        DataManager.Instance.dangerStartDelay = 20;
        run("click onButtonPlayClick", "wait 3.5");
        TutorialGameController game = find<TutorialGameController>("GameController");
        TutorialMazeController maze = find<TutorialMazeController>("MazeController");
        Vector2 start = actor.position;
        // Down from the start is walled, so walk returns with the actor where it began.
        walk("down");
        Assert.Equal(start, (Vector2)actor.position);

        // A reverse swipe 0.2 s into a left run is taken at once: one 0.04 s wait later x has
        // grown.
        run("swipe left", "wait 0.2", "swipe right");
        float x = actor.position.x;
        run("wait 0.04");
        Assert.True(actor.position.x > x);
        walk("right");
        Assert.Equal(start, (Vector2)actor.position);
        // The run back right ends on the start cell and leaves the stop clip on the additional
        // audio source.
        Assert.Same(game.otherAudioClips[TutorialGameController.STOP_AUDIO_CLIP], game.additionalAudioSource.clip);

        // Facing the wall at (17, 6) with no item.
        run("tap", "tap");
        // With no item, both the matrix cell and its wall object survive the taps.
        Assert.True(maze.getMazeMatrix()[17, 6]);
        Assert.NotNull(maze.getMazeGenerator().wallObjectsMatrix[17, 6]);

        // Over the item at (17, 3) and back, then left again.
        walk("left");
        walk("right");
        walk("left");
        // Crossing the item cell twice more leaves the count at 1, so the item is collected only
        // once. The label shows the same count.
        Assert.Equal(1, game.getItemCount());
        Assert.Equal("1", text("ItemCountText"));

        // Down, asked for just after leaving (17, 1) to the right.
        run("swipe right", "wait 0.1");
        walk("down");
        // The late down swipe is still taken at column 1, so the actor ends two rooms down at (13,
        // 1) and not further right.
        maze.getPointOnBoard(actor.position, out int line, out int column);
        Assert.Equal((13, 1), (line, column));
    }

    [Fact]
    public void anActorThatIsOnlyTappedNeverMovesAndIsReachedByTheHazard()
    {
        DataManager.Instance.isFirstStart = 0;
        DataManager.Instance.activeLevel = 3;
        load("GameScene");
        // Waiting out the countdown makes the taps land during play.
        run("wait " + GameController.GAME_START_DELAY);
        Vector2 start = actor.position;
        foreach (Vector2 way in new[] { Vector2.left, Vector2.right, Vector2.down })
        {
            driftingTap(way);
        }
        run("wait 0.5");
        // The actor is still on its start cell after the taps. Within 8 s more the hazard reaches
        // it, DeadScene opens and level 3 is kept as the best score.
        Assert.Equal(start, (Vector2)actor.position);
        run("wait 8");
        Assert.Equal("DeadScene", scene);
        Assert.Equal(3, DataManager.Instance.bestScore);
    }

    [Fact]
    public void swipesAlongTheMatrixReachTheMailboxAndTheHazardOnlyFollowsOpenSlots()
    {
        // Past the last difficulty range: the fastest hazard, 1 s after the countdown.
        DataManager.Instance.isFirstStart = 0;
        DataManager.Instance.activeLevel = 20;
        load("GameScene");
        MazeController maze = find<MazeController>("MazeController");
        bool[,] matrix = maze.getMazeMatrix();
        maze.getPointOnBoard(actor.position, out int line, out int column);
        (int, int) entry = (line, column);
        List<(int line, int column)> way = findWay(matrix, entry, cell => cell.Item1 == -1);
        run("wait " + GameController.GAME_START_DELAY);
        // The entrance above is walled in the matrix.
        Vector2 start = actor.position;
        run("swipe up", "wait 0.1");
        Assert.Equal(start, (Vector2)actor.position);
        string swiped = null;
        for (int i = 0; i + 1 < way.Count; i++)
        {
            // Lines grow upward and columns to the right, so each step's direction comes from the
            // coordinate that changed.
            string next = way[i + 1].line > way[i].line ? "up" : way[i + 1].line < way[i].line ? "down" : way[i + 1].column > way[i].column ? "right" : "left";
            // A swipe is needed only where the direction changes, because the actor keeps running
            // along straight stretches.
            if (next != swiped)
            {
                // The room's centre is mazePosition plus (column, line) times the step's x size.
                // The swipe is sent once the actor is within half a step of it, or after 300
                // waits.
                Vector2 centre = maze.getMazeGenerator().mazePosition + new Vector2(way[i].column, way[i].line) * maze.getMazeStep().x;
                for (int frame = 0; frame < 300 && Vector2.Distance(actor.position, centre) >= maze.getMazeStep().x / 2; frame++)
                {
                    run("wait 0.04");
                }
                run("swipe " + next);
                swiped = next;
            }
        }
        run("wait 2.5");
        Assert.True(find<GameController>("GameController").isGameFinished());

        var hazard = new HashSet<(int, int)>();
        foreach (DangerController danger in Object.FindObjectsOfType<DangerController>())
        {
            maze.getPointOnBoard(danger.transform.position, out int dangerLine, out int dangerColumn);
            // Cells mapped past the matrix's last line are dropped.
            if (dangerLine < matrix.GetLength(0))
            {
                hazard.Add((dangerLine, dangerColumn));
            }
        }
        Assert.True(hazard.Count > 5);
        // findWay, with a goal that is never met and the hazard set as its filter, returns every
        // cell reached from the entry through open slots and hazard cells. Equal counts mean each
        // hazard cell lies on such a path.
        Assert.Equal(hazard.Count, findWay(matrix, entry, cell => false, hazard.Contains).Count);

        run("wait 3");
        Assert.Equal("WinScene", scene);
        // Winning moves activeLevel from 20 to 21.
        Assert.Equal(21, DataManager.Instance.activeLevel);
    }

    /// <summary>
    /// Breadth first through open slots from the entry: the cells up to the first one found, or
    /// every cell reached when none is found. Only cells that pass the filter are entered.
    /// </summary>
    static List<(int line, int column)> findWay(bool[,] matrix, (int, int) entry, System.Func<(int, int), bool> found, System.Func<(int, int), bool> filter = null)
    {
        // from maps each reached cell to the cell it was reached from. The entry maps to itself,
        // which both marks it as visited and ends the walk back.
        var from = new Dictionary<(int, int), (int, int)> { [entry] = entry };
        var queue = new Queue<(int, int)>(new[] { entry });
        while (queue.Count > 0)
        {
            (int line, int column) = queue.Dequeue();
            if (found((line, column)))
            {
                var way = new List<(int, int)> { (line, column) };
                // The walk follows the from links back to the entry and inserts each cell at the
                // front, so the list runs entry first.
                while (way[0] != entry)
                {
                    way.Insert(0, from[way[0]]);
                }
                return way;
            }
            foreach ((int dLine, int dColumn) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
            {
                (int, int) next = (line + 2 * dLine, column + 2 * dColumn);
                bool open = line + dLine >= 0 && line + dLine < matrix.GetLength(0) && !matrix[line + dLine, column + dColumn];
                if (open && !from.ContainsKey(next) && (filter == null || filter(next)))
                {
                    from[next] = (line, column);
                    queue.Enqueue(next);
                }
            }
        }
        // When no goal is found, every reached cell is returned, entry included, in no path order.
        return from.Keys.ToList();
    }
}
