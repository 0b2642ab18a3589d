/*
 * Builds the playfield from the maze generator. It sizes square tiles to the screen width, places
 * the maze just below the water bar, generates it, and copies the result into a wall grid indexed
 * [row, column] with row 0 at the bottom. Each wall cell gets a sprite chosen by a four-bit mask
 * of its walled neighbours, drawn only at even-even cells. It then opens the top row into the
 * dangers' cell, shapes the bottom-row walls by the mailbox, places the actor and adds two items
 * on free odd-odd cells. Other code reads the grid, step and layers through the getters; initMaze
 * must run first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UmbraEvolution;
using UnityEngine;
using UnityEngine.UI;

public class MazeController : MonoBehaviour 
{
	/// <summary>
	/// Found by object name in Awake; initMaze reads the column count from it and addItem reads its
	/// item and actor layers.
	/// </summary>
	private GameController gameController;
	public GameObject actor;
	public GameObject wallPrefab;
	public GameObject waterBar;
	public LayerMask wallLayer;
	public GameObject itemPrefab;

	/// <summary>
	/// True marks a wall; row i sits at mazePosition.y plus i steps and column j at mazePosition.x
	/// plus j steps. Null until initMaze runs.
	/// </summary>
	private bool[,] mazeMatrix;

	/// <summary>
	/// One list of interchangeable sprites per wall shape; getRequiredWallSprite picks one at
	/// random, so each list needs at least one entry.
	/// </summary>
	public List<Sprite> horizontalWall;
	public List<Sprite> verticalWall;
	public List<Sprite> crossroadWall;
	public List<Sprite> upperCrossWall;
	public List<Sprite> lowerCrossWall;
	public List<Sprite> leftCrossWall;
	public List<Sprite> rightCrossWall;
	public List<Sprite> upperEndWall;
	public List<Sprite> lowerEndWall;
	public List<Sprite> leftEndWall;
	public List<Sprite> rightEndWall;
	public List<Sprite> upperLeftEdgeWall;
	public List<Sprite> upperRightEdgeWall;
	public List<Sprite> lowerLeftEdgeWall;
	public List<Sprite> lowerRightEdgeWall;

	/// <summary>
	/// Each id is the sum of bits for the walled neighbours: 1 above, 2 right, 4 below, 8 left.
	/// Example: walls to the right and below give 6, the upper-left corner piece; 5 is a wall above
	/// and below, a vertical piece.
	/// </summary>
	public const int LOWER_END_WALL = 1;
	public const int LEFT_END_WALL = 2;
	public const int LOWER_LEFT_EDGE_WALL = 3;
	public const int UPPER_END_WALL = 4;
	public const int VERTICAL_WALL = 5;
	public const int UPPER_LEFT_EDGE_WALL = 6;
	public const int RIGHT_CROSS_WALL = 7;
	public const int RIGHT_END_WALL = 8;
	public const int LOWER_RIGHT_EDGE_WALL = 9;
	public const int HORIZONTAL_WALL = 10;
	public const int UPPER_CROSS_WALL = 11;
	public const int UPPER_RIGHT_EDGE_WALL = 12;
	public const int LEFT_CROSS_WALL = 13;
	public const int LOWER_CROSS_WALL = 14;
	public const int CROSSROAD_WALL = 15;

	public GameObject mazeGeneratorObj;
	/// <summary>
	/// Taken from mazeGeneratorObj in initMaze and null before that, so getMazeGenerator and the
	/// getters that use it need initMaze to have run.
	/// </summary>
	private MazeGenerator mazeGenerator;

    /// <summary>
    /// Both components equal the tile size once initMaze sets them, and are zero before.
    /// </summary>
    private Vector2 mazeStep;

	void Awake () 
    {
        // The scene needs an object named GameController carrying that component by the time Awake
        // runs.
        gameController = GameObject.Find("GameController").GetComponent<GameController>();
	}
	
	void Start ()
	{
	}

	void Update () 
	{
    }

	public void initMaze()
	{
		mazeGenerator = mazeGeneratorObj.GetComponent<MazeGenerator> ();
		mazeGenerator.mazeWidth = gameController.getMazeColCount();
		float length = gameController.getMazeColCount() * 1.5f;
		// Example with 11 columns: length is 16.5, RoundToInt(8.25) is 8 giving 16, and 16.5 minus
		// Round(16.5) = 16 is 0.5, not above 0.5, so -1 is added and mazeLength is 15.
		mazeGenerator.mazeLength = Mathf.RoundToInt (length * 0.5f) * 2 + (length - Mathf.Round(length) > 0.5f ? 1 : -1);
		// World size of the camera view; orthographicSize is half the view height, so both axes
		// are doubled.
		Vector2 curScreenSize = new Vector2 (Camera.main.orthographicSize * Screen.width / Screen.height, Camera.main.orthographicSize) * 2f;
		float mazeTileWidth = curScreenSize.x / mazeGenerator.mazeWidth;
		// On screens with aspect 0.6 or wider each tile shrinks by 0.4 units, so the centred maze
		// leaves a margin at both sides.
		if (Camera.main.aspect >= 0.6f) {
			mazeTileWidth -= 0.4f;
		}
		float mazeTileLength = mazeTileWidth;
		mazeGenerator.mazeTileWidthAndLength = Mathf.Min (mazeTileWidth, mazeTileLength);

		// bounds.size.x over localScale.x is the unscaled sprite width, so this scale makes the
		// first wall piece two tiles wide; a tile of 0.5 and an unscaled width of 1 give a scale
		// of 1.
		float newScale = 2f * mazeGenerator.mazeTileWidthAndLength / (mazeGenerator.wallPieces [0].GetComponent<SpriteRenderer>().bounds.size.x / mazeGenerator.wallPieces [0].transform.localScale.x);
		mazeGenerator.wallPieces [0].transform.localScale = new Vector2 (newScale, newScale);
		// x centres the grid: 11 columns of 0.5 put the first column at -2.75 + 0.25 = -2.5. y
		// puts the centre of the top row (mazeLength - 1) on the water bar's lower edge.
		mazeGenerator.mazePosition = new Vector2 (-mazeGenerator.mazeTileWidthAndLength * mazeGenerator.mazeWidth / 2f + mazeGenerator.mazeTileWidthAndLength / 2f,
			waterBar.transform.position.y - waterBar.GetComponent<SpriteRenderer>().bounds.size.y / 2 - (mazeGenerator.mazeLength - 1) * mazeGenerator.mazeTileWidthAndLength);
		mazeGenerator.GenerateNewMaze();

		// The generator's map is flat and row-major: cell (i, j) is at i * mazeWidth + j.
		mazeMatrix = new bool[mazeGenerator.latestMazeMap.mazeLength, mazeGenerator.latestMazeMap.mazeWidth];
		int mazeLength = mazeGenerator.latestMazeMap.mazeLength;
		int mazeWidth = mazeGenerator.latestMazeMap.mazeWidth;
		for (int i = 0; i < mazeLength; i++) 
		{
			for (int j = 0; j < mazeWidth; j++) 
			{
				if (mazeGenerator.latestMazeMap.map[i * mazeWidth + j] == MazeMap.TileState.wall) 
				{
					mazeMatrix [i, j] = true;
				} else 
				{
					mazeMatrix [i, j] = false;
				}
			}
		}
		mazeStep.x = mazeGenerator.mazeTileWidthAndLength;
		mazeStep.y = mazeGenerator.mazeTileWidthAndLength;
		for (int i = 0; i < mazeLength; i++) 
		{
			for (int j = 0; j < mazeWidth; j++) 
			{
                int type = 0;
				// Neighbours outside the grid count as open, so border walls get end or edge
				// pieces on their outer side.
				if (mazeMatrix [i, j]) 
				{
					if (j + 1 < mazeWidth && mazeMatrix [i, j + 1]) 
					{
                        type += 2;
                    }
					if (i + 1 < mazeLength && mazeMatrix [i + 1, j]) 
					{
                        type += 1;
                    }
					if (j - 1 >= 0 && mazeMatrix [i, j - 1])  
					{
                        type += 8;
                    }
					if (i - 1 >= 0 && mazeMatrix [i - 1, j]) 
					{
                        type += 4;
                    }

					// Sprites span two tiles, so only cells with both indices even draw one; the
					// other wall cells are made fully transparent but their objects stay in the
					// scene.
					if (i % 2 == 0 && j % 2 == 0)
					{
						// An isolated wall has mask 0, which matches no id, so its renderer gets a
						// null sprite.
						mazeGenerator.wallObjectsMatrix [i, j].GetComponent<SpriteRenderer> ().sprite = getRequiredWallSprite (type);
						// Order drops by 10 per row, so higher rows draw behind lower ones; items
						// use one less than their row's value.
						mazeGenerator.wallObjectsMatrix [i, j].GetComponent<SpriteRenderer> ().sortingOrder = -i * HORIZONTAL_WALL;
					} else
					{
						mazeGenerator.wallObjectsMatrix [i, j].GetComponent<SpriteRenderer> ().color = Color.clear;
					}
				}
			}
		}
        updateCharacters();
    }

    private void updateCharacters()
    {
        // center is forced odd: width 11 gives 5, width 13 gives 6 and then 5, matching the odd
        // columns items use.
        int center = mazeGenerator.mazeWidth / 2;
        if (center % 2 == 0)
        {
            center--;
        }
        // The actor is moved before addItem runs, since item placement rejects points where a test
        // hits the actor layer.
        updateDangerStartPosition(center);
        updateActorStartPosition(center);
        updateMailBoxStartPosition(center);
        for (int i = 0; i < 2; i++)
        {
            addItem();
        }
    }

    private void updateActorStartPosition(int center)
    {
        // The actor starts in the row just below the top row.
        float posX = mazeGenerator.mazePosition.x + mazeGenerator.mazeTileWidthAndLength * center;
        float posY = mazeGenerator.mazePosition.y + mazeGenerator.mazeTileWidthAndLength * (mazeGenerator.mazeLength - 2);
        Vector2 actorPos = new Vector2(posX, posY);
        actor.transform.position = actorPos;
    }

    private void updateDangerStartPosition(int center)
    {
        // This is one step above the top row, outside the grid.
        Vector2 pos = new Vector2(mazeGenerator.mazePosition.x + mazeStep.x * center, mazeGenerator.mazePosition.y + mazeStep.y * mazeGenerator.mazeLength);
        GameObject.Find("Dangers").transform.position = pos;
        // A zero direction and zero distance make this a test of the single point; a wall found
        // there is made transparent.
        RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero, 0, wallLayer);
        if (hit && hit.collider) 
        {
            hit.collider.GetComponent<SpriteRenderer>().color = Color.clear;
        }

        Sprite wallSprite;
        // With center odd, center - 1 and center + 1 are even columns that draw sprites; each side
        // of the gap gets an end piece, or a corner piece when the row below has a wall in that
        // column.
        if (mazeMatrix[mazeGenerator.mazeLength - 2, center - 1])
        {
            wallSprite = getRequiredWallSprite(UPPER_RIGHT_EDGE_WALL);
        } else
        {
            wallSprite = getRequiredWallSprite(RIGHT_END_WALL);
        }
        mazeGenerator.wallObjectsMatrix[mazeGenerator.mazeLength - 1, center - 1].GetComponent<SpriteRenderer>().sprite = wallSprite;

        if (mazeMatrix[mazeGenerator.mazeLength - 2, center + 1])
        {
            wallSprite = getRequiredWallSprite(UPPER_LEFT_EDGE_WALL);
        }
        else
        {
            wallSprite = getRequiredWallSprite(LEFT_END_WALL);
        }
        mazeGenerator.wallObjectsMatrix[mazeGenerator.mazeLength - 1, center + 1].GetComponent<SpriteRenderer>().sprite = wallSprite;
        // Switching off the centre wall opens the top row into the dangers' cell.
        mazeGenerator.wallObjectsMatrix[mazeGenerator.mazeLength - 1, center].SetActive(false);

        // tempWall and its four copies close the dangers' cell on the left, top and right and at
        // both lower corners, leaving only the way down; the copies keep tempWall's transparent
        // colour.
        GameObject tempWall = Instantiate(wallPrefab, new Vector2(pos.x - mazeStep.x, pos.y), Quaternion.Euler(0, 0, 0));
        tempWall.GetComponent<SpriteRenderer>().color = Color.clear;
        Instantiate(tempWall, new Vector2(pos.x, pos.y + mazeStep.y), Quaternion.Euler(0, 0, 0));
        Instantiate(tempWall, new Vector2(pos.x + mazeStep.x, pos.y), Quaternion.Euler(0, 0, 0));
        Instantiate(tempWall, new Vector2(pos.x - mazeStep.x, pos.y - mazeStep.y), Quaternion.Euler(0, 0, 0));
        Instantiate(tempWall, new Vector2(pos.x + mazeStep.x, pos.y - mazeStep.y), Quaternion.Euler(0, 0, 0));
    }

    private void updateMailBoxStartPosition(int center)
    {
        Sprite wallSprite;
        // Mirrors the top-row handling against row 1: a corner piece when that column is walled
        // above, otherwise an end piece.
        if (mazeMatrix[1, center - 1])
        {
            wallSprite = getRequiredWallSprite(LOWER_RIGHT_EDGE_WALL);
        }
        else
        {
            wallSprite = getRequiredWallSprite(RIGHT_END_WALL);
        }
        mazeGenerator.wallObjectsMatrix[0, center - 1].GetComponent<SpriteRenderer>().sprite = wallSprite;

        if (mazeMatrix[1, center + 1])
        {
            wallSprite = getRequiredWallSprite(LOWER_LEFT_EDGE_WALL);
        }
        else
        {
            wallSprite = getRequiredWallSprite(LEFT_END_WALL);
        }
        mazeGenerator.wallObjectsMatrix[0, center + 1].GetComponent<SpriteRenderer>().sprite = wallSprite;
        // Marks the bottom row's centre cell as open in the grid that getMazeMatrix hands out.
        mazeMatrix[0, center] = false;

        float posX = mazeGenerator.mazePosition.x + mazeStep.x * center;
        // The mailbox sits one step below the bottom row, in the centre column.
        float posY = mazeGenerator.mazePosition.y - mazeStep.y;
        Vector3 mailboxPos = new Vector3(posX, posY, 0f);
        GameObject mailbox = GameObject.Find("Mailbox");
        mailbox.transform.position = mailboxPos;

        // The child sprite is moved by fixed offsets plus 0.4 of a step upward.
        float spriteX = mailbox.transform.position.x + 1.429f;
        float spriteY = mailbox.transform.position.y - 0.018f + mazeStep.y * 0.4f;
        Vector3 spritePos = new Vector3(spriteX, spriteY, 0f);
        GameObject.Find("Mailbox/Sprite").transform.position = spritePos;
    }

    public void addItem()
    {
        int i, j;
        float posX, posY;
        do
        {
            // int Random.Range excludes its upper bound, so i runs 1 to mazeWidth - 2 and j 1 to
            // mazeLength - 2; draws repeat until both are odd and no item or actor is found at the
            // point, which is tested 0.3 above the cell centre.
            i = UnityEngine.Random.Range(1, mazeGenerator.mazeWidth - 1);
            j = UnityEngine.Random.Range(1, mazeGenerator.mazeLength - 1);
            posX = mazeGenerator.mazePosition.x + mazeGenerator.mazeTileWidthAndLength * i;
            posY = mazeGenerator.mazePosition.y + mazeGenerator.mazeTileWidthAndLength * j + 0.3f;
        } while (i % 2 == 0 || j % 2 == 0 || Physics2D.Raycast(new Vector2(posX, posY), Vector2.zero, Mathf.Infinity, gameController.getItemLayer())
            || Physics2D.Raycast(new Vector2(posX, posY), Vector2.zero, Mathf.Infinity, gameController.getActorLayer()));
        Vector2 pos = new Vector2(posX, posY);

        GameObject item = Instantiate(itemPrefab, pos, Quaternion.Euler(0, 0, 0));
        // Draws just behind the walls of its own row and in front of those of the row above.
        item.GetComponentInChildren<MeshRenderer>().sortingOrder = -j * HORIZONTAL_WALL - 1;

        Sequence sequence = DOTween.Sequence();
        // A random start delay of 0 to 1 second keeps the items' looped animations out of step.
        sequence.AppendInterval(UnityEngine.Random.Range(0f, 1f)).AppendCallback(delegate ()
            {
                item.GetComponentInChildren<MeshRenderer>().GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "";
                item.GetComponentInChildren<MeshRenderer>().GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "animation";
                item.GetComponentInChildren<MeshRenderer>().GetComponent<Spine.Unity.SkeletonAnimation>().loop = true;
            });
    }

    public LayerMask getWallLayer()
    {
        return wallLayer;
    }

    public Vector2 getMazeStep()
    {
        return mazeStep;
    }

    public Vector2 getMazeHalfSize()
    {
        // Example: 11 columns and 15 rows with a tile of 0.5 give (2.75, 3.75).
        return new Vector2(mazeGenerator.mazeWidth * mazeGenerator.mazeTileWidthAndLength / 2, mazeGenerator.mazeLength * mazeGenerator.mazeTileWidthAndLength / 2);
    }

    private Sprite getRequiredWallSprite(int wallSpriteId)
    {
        Sprite wallSprite = null;

        // Ids 1 to 15 each have a case; 0 or any other value returns null.
        switch (wallSpriteId)
        {
            case HORIZONTAL_WALL:
                wallSprite = horizontalWall[UnityEngine.Random.Range(0, horizontalWall.Count)];
                break;
            case VERTICAL_WALL:
                wallSprite = verticalWall[UnityEngine.Random.Range(0, verticalWall.Count)];
                break;
            case CROSSROAD_WALL:
                wallSprite = crossroadWall[UnityEngine.Random.Range(0, crossroadWall.Count)];
                break;
            case UPPER_CROSS_WALL:
                wallSprite = upperCrossWall[UnityEngine.Random.Range(0, upperCrossWall.Count)];
                break;
            case LOWER_CROSS_WALL:
                wallSprite = lowerCrossWall[UnityEngine.Random.Range(0, lowerCrossWall.Count)];
                break;
            case LEFT_CROSS_WALL:
                wallSprite = leftCrossWall[UnityEngine.Random.Range(0, leftCrossWall.Count)];
                break;
            case RIGHT_CROSS_WALL:
                wallSprite = rightCrossWall[UnityEngine.Random.Range(0, rightCrossWall.Count)];
                break;
            case UPPER_END_WALL:
                wallSprite = upperEndWall[UnityEngine.Random.Range(0, upperEndWall.Count)];
                break;
            case LOWER_END_WALL:
                wallSprite = lowerEndWall[UnityEngine.Random.Range(0, lowerEndWall.Count)];
                break;
            case LEFT_END_WALL:
                wallSprite = leftEndWall[UnityEngine.Random.Range(0, leftEndWall.Count)];
                break;
            case RIGHT_END_WALL:
                wallSprite = rightEndWall[UnityEngine.Random.Range(0, rightEndWall.Count)];
                break;
            case UPPER_LEFT_EDGE_WALL:
                wallSprite = upperLeftEdgeWall[UnityEngine.Random.Range(0, upperLeftEdgeWall.Count)];
                break;
            case UPPER_RIGHT_EDGE_WALL:
                wallSprite = upperRightEdgeWall[UnityEngine.Random.Range(0, upperRightEdgeWall.Count)];
                break;
            case LOWER_LEFT_EDGE_WALL:
                wallSprite = lowerLeftEdgeWall[UnityEngine.Random.Range(0, lowerLeftEdgeWall.Count)];
                break;
            case LOWER_RIGHT_EDGE_WALL:
                wallSprite = lowerRightEdgeWall[UnityEngine.Random.Range(0, lowerRightEdgeWall.Count)];
                break;
        }
        return wallSprite;
    }

	public MazeGenerator getMazeGenerator()
	{
		return mazeGenerator;
	}

    public bool[,] getMazeMatrix()
    {
        // Returns the array itself, not a copy, so changes made by callers show up here.
        return mazeMatrix;
    }

    /// <summary>
    /// line is the nearest row and column the nearest column. For example, with mazePosition.x = -2
    /// and a step of 0.5, x = -0.9 gives 2.2, which rounds to 2. Results are not clamped to the
    /// maze bounds.
    /// </summary>
    public void getPointOnBoard(Vector2 pointInWorld, out int line, out int column)
    { 
        // Math.Round with 0 digits rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
        column = (int)System.Math.Round((pointInWorld.x - mazeGenerator.mazePosition.x) / mazeStep.x, 0);
        line = (int)System.Math.Round((pointInWorld.y - mazeGenerator.mazePosition.y) / mazeStep.y, 0);
    }
}
