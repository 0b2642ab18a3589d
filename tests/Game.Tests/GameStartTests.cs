/*
 * Opens GameScene at set levels and checks the maze width, the level and item labels, and the
 * number and placement of items. A second test checks that the reset, options and back controls
 * change the loaded scene. Each test clears isFirstStart first so the game scene runs and not the
 * tutorial.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameStartTests : HostTest
{
    [Fact]
    public void aLevelOpensWithTheMazeOfItsDifficultyItsTextsAndTwoItems()
    {
        DataManager.Instance.isFirstStart = 0;
        DataManager.Instance.itemCount = 2;
        // Each pair is a level and the column count its maze must have: 5 gives 11, 6 gives 13 and
        // 11 gives 15.
        foreach ((int level, int columns) in new[] { (5, 11), (6, 13), (11, 15) })
        {
            DataManager.Instance.activeLevel = level;
            load("GameScene");
            MazeController maze = find<MazeController>("MazeController");
            bool[,] matrix = maze.getMazeMatrix();
            Assert.Equal(columns, matrix.GetLength(1));
            Assert.Equal(level.ToString(), text("MailScoreText"));
            Assert.Equal("2", text("ItemCountText"));
            BoxCollider2D[] items = Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.gameObject.layer == Scenes.ITEM_LAYER).ToArray();
            Assert.Equal(2, items.Length);
            foreach (BoxCollider2D item in items)
            {
                // Each item's position is moved 0.3 down before it is mapped to a cell, and that
                // cell must have odd line and column numbers and be open in the matrix.
                maze.getPointOnBoard(item.transform.position - new Vector3(0, 0.3f), out int line, out int column);
                Assert.True(line % 2 == 1 && column % 2 == 1 && !matrix[line, column]);
            }
        }
    }

    [Fact]
    public void resetOptionsAndBackLeaveTheLevel()
    {
        DataManager.Instance.isFirstStart = 0;
        load("GameScene");
        run("click resetScene", "wait 0.1");
        // Two "scene: GameScene" lines, one from load and one from the click, show that the reset
        // loaded the scene again.
        Assert.Equal(2, printed.ToString().Split("scene: GameScene").Length - 1);
        run("click loadOptScene", "wait 0.1");
        Assert.Equal("ProtoScene", scene);
        load("GameScene");
        run("back", "wait 0.3");
        Assert.Equal("MainScene", scene);
    }
}
