// Stand-in for the UmbraEvolution maze generator: carves a random perfect maze and places a wall
// piece for every wall tile.
using System.Collections.Generic;
using UnityEngine;

namespace UmbraEvolution
{
    /// <summary>
    /// A maze as tiles, flat and row-major: the tile at row r and column c is map[r * mazeWidth + c].
    /// </summary>
    public class MazeMap
    {
        public enum TileState
        {
            wall,
            path
        }

        public int mazeWidth;
        public int mazeLength;
        public TileState[] map;
    }

    public class MazeGenerator : MonoBehaviour
    {
        public int mazeWidth;
        public int mazeLength;
        public float mazeTileWidthAndLength = 1f;
        public Vector2 mazePosition;
        public float wallZPlane;
        public GameObject[] wallPieces;
        public GameObject theMaze;
        public MazeMap latestMazeMap;
        public GameObject[,] wallObjectsMatrix;

        /// <summary>
        /// Cells lie at odd rows and odd columns, every cell is reachable by one way only, and every
        /// other tile, the outer ring included, is a wall. theMaze (made when unset) is placed at
        /// mazePosition, and a copy of wallPieces[0] under it for each wall tile, at mazePosition +
        /// (column, row) * tile, kept in wallObjectsMatrix[row, column].
        /// </summary>
        public void GenerateNewMaze()
        {
            var maze = new MazeMap { mazeWidth = mazeWidth, mazeLength = mazeLength, map = new MazeMap.TileState[mazeWidth * mazeLength] };
            var way = new Stack<(int row, int column)>();
            maze.map[mazeWidth + 1] = MazeMap.TileState.path;
            way.Push((1, 1));
            while (way.Count > 0)
            {
                (int row, int column) = way.Peek();
                var unvisited = new List<(int row, int column)>();
                foreach ((int r, int c) in new[] { (row + 2, column), (row - 2, column), (row, column + 2), (row, column - 2) })
                {
                    if (r > 0 && r < mazeLength - 1 && c > 0 && c < mazeWidth - 1 && maze.map[r * mazeWidth + c] == MazeMap.TileState.wall)
                    {
                        unvisited.Add((r, c));
                    }
                }
                if (unvisited.Count == 0)
                {
                    way.Pop();
                    continue;
                }
                (int nextRow, int nextColumn) = unvisited[Random.Range(0, unvisited.Count)];
                maze.map[(row + nextRow) / 2 * mazeWidth + (column + nextColumn) / 2] = MazeMap.TileState.path;
                maze.map[nextRow * mazeWidth + nextColumn] = MazeMap.TileState.path;
                way.Push((nextRow, nextColumn));
            }
            latestMazeMap = maze;

            if (theMaze == null)
            {
                theMaze = new GameObject("Maze");
            }
            theMaze.transform.position = mazePosition;
            wallObjectsMatrix = new GameObject[mazeLength, mazeWidth];
            for (int row = 0; row < mazeLength; row++)
            {
                for (int column = 0; column < mazeWidth; column++)
                {
                    if (maze.map[row * mazeWidth + column] == MazeMap.TileState.wall)
                    {
                        Vector3 position = new Vector3(mazePosition.x + column * mazeTileWidthAndLength, mazePosition.y + row * mazeTileWidthAndLength, wallZPlane);
                        wallObjectsMatrix[row, column] = Instantiate(wallPieces[0], position, theMaze.transform.rotation, theMaze.transform);
                    }
                }
            }
        }
    }
}
