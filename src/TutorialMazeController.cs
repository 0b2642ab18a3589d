/*
 * Builds the tutorial maze. initMaze, called from outside, sizes a 13 by 19 grid to the camera and
 * has the MazeGenerator build a random maze. It then rewrites that maze's walls to match the fixed
 * layout in DataManager.TUTORIAL_MAZE_MATRIX and drops hint objects on set cells. Next it gives
 * each visible wall a sprite chosen from its neighbours, opens a top exit for the danger and a
 * bottom one for the mailbox, places the actor and spawns two items. Characters and items sit at
 * mazePosition plus the cell index times the tile size, so rows grow upward, and getPointOnBoard
 * inverts that; most getters only make sense after initMaze has run.
 */
using UnityEngine;
using UmbraEvolution;
using DG.Tweening;
using Spine.Unity;

public class TutorialMazeController : MonoBehaviour 
{
    /// <summary>
    /// Wall layout indexed [row, column], true meaning wall; after initMaze it is a copy of the
    /// tutorial layout with the cell under the mailbox cleared.
    /// </summary>
    bool[,] mazeMatrix;

	/// <summary>
	/// The player object, moved to its start cell by updateActorStartPosition.
	/// </summary>
	public GameObject actor;

    //PREFABS
    public GameObject wallPrefab;
    /// <summary>
    /// Spawned at fixed cells during initMaze, with a different layer number for each group of
    /// cells.
    /// </summary>
    public GameObject hintPrefab;

    //FOR DETECT Z-SORTING
    public GameObject waterBar;
    /// <summary>
    /// The raycast at the danger's start point tests only these layers; the mask is also handed out
    /// through getWallLayer.
    /// </summary>
    public LayerMask wallLayer;

    /// <summary>
    /// Must have a child MeshRenderer carrying a SkeletonAnimation, which addItem looks up to start
    /// the animation.
    /// </summary>
    public GameObject itemPrefab;

    //SPRITES
    public System.Collections.Generic.List<Sprite> horizontalWall;
    /// <summary>
    /// Like horizontalWall above, each list is a pool of looks for one wall shape;
    /// getRequiredWallSprite picks one at random, so every pool that gets used must be non-empty.
    /// </summary>
    public System.Collections.Generic.List<Sprite> verticalWall;
    public System.Collections.Generic.List<Sprite> crossroadWall;
    public System.Collections.Generic.List<Sprite> upperCrossWall;
    public System.Collections.Generic.List<Sprite> lowerCrossWall;
    public System.Collections.Generic.List<Sprite> leftCrossWall;
    public System.Collections.Generic.List<Sprite> rightCrossWall;
    public System.Collections.Generic.List<Sprite> upperEndWall;
    public System.Collections.Generic.List<Sprite> lowerEndWall;
    public System.Collections.Generic.List<Sprite> leftEndWall;
    public System.Collections.Generic.List<Sprite> rightEndWall;
    public System.Collections.Generic.List<Sprite> upperLeftEdgeWall;
    public System.Collections.Generic.List<Sprite> upperRightEdgeWall;
    public System.Collections.Generic.List<Sprite> lowerLeftEdgeWall;
    public System.Collections.Generic.List<Sprite> lowerRightEdgeWall;

    /// <summary>
    /// Wall shape ids are 4-bit masks of neighbouring walls: 1 for [i+1, j], 2 for [i, j+1], 4 for
    /// [i-1, j], 8 for [i, j-1]; a wall with neighbours on both sides in its row scores 2 + 8 = 10,
    /// HORIZONTAL_WALL, and one with all four scores 15, CROSSROAD_WALL.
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

	/// <summary>
	/// Must carry the MazeGenerator component that initMaze fetches.
	/// </summary>
	public GameObject mazeGeneratorObj;
	private MazeGenerator mazeGenerator;
    /// <summary>
    /// World distance between neighbouring cells on each axis; set to the tile size in initMaze and
    /// zero before that.
    /// </summary>
    private Vector2 mazeStep;

    private TutorialGameController gameController;

    void Awake ()
    {
        // Found by name, so a GameObject called "GameController" with a TutorialGameController
        // must exist when this object awakes, or this line throws.
        gameController = GameObject.Find("GameController").GetComponent<TutorialGameController>();
    }
    // Use this for initialization
    void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
    
    //MAIN METHOD! called by GameController
    public void initMaze()
	{
        //INITIALIZE THE MAZE
        mazeGenerator = mazeGeneratorObj.GetComponent<MazeGenerator>();

        // 13 columns by 19 rows. DataManager.TUTORIAL_MAZE_MATRIX
        // is indexed up to these sizes below, so it must be at least this large.
        mazeGenerator.mazeWidth = 13;
        mazeGenerator.mazeLength = 19;

        //GET TILE SIZE
        Vector2 worldSize = new Vector2(Camera.main.orthographicSize * Screen.width / Screen.height, Camera.main.orthographicSize) * 2f;

        // worldSize is the camera view's width and height in world units, so dividing the width by
        // 13 fits all columns on screen; an orthographic size of 5 on a 1080 by 1920 screen gives
        // a width of 5.625 and a tile of about 0.433.
        float tileWidth = worldSize.x / mazeGenerator.mazeWidth;
        // Views at least 0.6 as wide as they are high shrink each tile by 0.4 units, which leaves
        // margins at the sides; narrower views keep the full width.
        if (Camera.main.aspect >= 0.6f)
        {
            tileWidth -= 0.4f;
        }
        float tileLength = tileWidth;
        // Both values are the same, so tiles are square and the Min simply yields tileWidth.
        mazeGenerator.mazeTileWidthAndLength = Mathf.Min(tileWidth, tileLength);

        //SET TILE SCALE ACCORDING TO SIZE
        float xScale = 2 * mazeGenerator.mazeTileWidthAndLength
            / (mazeGenerator.wallPieces[0].GetComponent<SpriteRenderer>().bounds.size.x / mazeGenerator.wallPieces[0].transform.localScale.x);
        // The rendered width divided by the current scale is the piece's width at scale 1, so this
        // scale makes one wall piece two tiles wide, with the same factor on y. The Instantiate
        // calls below copy wallPieces[0] at this scale. The position set next puts the columns
        // evenly about x = 0 (column 0 is 6 tiles left of it) and puts the top row, 18, at
        // waterBar's bottom edge.
        mazeGenerator.wallPieces[0].transform.localScale = new Vector2(xScale, xScale);

        //SET TILE POSITION
        mazeGenerator.mazePosition = new Vector2(
            -mazeGenerator.mazeTileWidthAndLength * mazeGenerator.mazeWidth / 2 + mazeGenerator.mazeTileWidthAndLength / 2,
            waterBar.transform.position.y - waterBar.GetComponent<SpriteRenderer>().bounds.size.y / 2
            - (mazeGenerator.mazeLength - 1) * mazeGenerator.mazeTileWidthAndLength);

        //GENERATE THE MAZE
        mazeGenerator.GenerateNewMaze();

        //COPY CURRENT MAZE WALLS TONORMAL BOOL
        mazeMatrix = new bool[mazeGenerator.latestMazeMap.mazeLength, mazeGenerator.latestMazeMap.mazeWidth];
        // The loops below take these sizes from the generated map and also index
        // TUTORIAL_MAZE_MATRIX and wallObjectsMatrix with them, so all three must be at least 19
        // by 13.
        int lines = mazeGenerator.latestMazeMap.mazeLength;
        int columns = mazeGenerator.latestMazeMap.mazeWidth;
        for (int i = 0; i < lines; ++i)
        {
            for (int j = 0; j < columns; ++j)
            {
                // The generated map is flat and row-major: cell (i, j) is at i * columns + j.
                if (mazeGenerator.latestMazeMap.map[i * columns + j] == MazeMap.TileState.wall) 
                {
                    mazeMatrix[i, j] = true;
                }
                else mazeMatrix[i, j] = false;
            }
        }

        // Cells are square, so the step is the same on both axes.
        mazeStep.x = mazeGenerator.mazeTileWidthAndLength;
        mazeStep.y = mazeGenerator.mazeTileWidthAndLength;

        //UPDATE CURRENT MAZE WALLS ON NORMAL BOOL
        for (int i = 0; i < lines; ++i) 
		{
			for (int j = 0; j < columns; ++j) 
			{

                // Only cells where the generated maze and the tutorial differ are changed. A
                // generated wall that the tutorial leaves open is destroyed, and a tutorial wall
                // the generator left open gets a new copy of wallPieces[0]. The sprite loop below
                // reads wallObjectsMatrix at every tutorial wall cell.
                if (mazeMatrix[i, j] != DataManager.TUTORIAL_MAZE_MATRIX[i, j])
                {
                    if (DataManager.TUTORIAL_MAZE_MATRIX[i, j] == false)
                    {
                        if (j!= columns || i != lines)
                        {
                            Destroy(mazeGenerator.wallObjectsMatrix[i, j]);
                        }
                    }
                    else
                    {

						// New walls sit at (j, i) times the tile size on the wallZPlane depth,
						// shifted by theMaze's position and turned with its rotation.
						GameObject wall = Instantiate(mazeGenerator.wallPieces[0]
						                              , new Vector3(j * mazeGenerator.mazeTileWidthAndLength
						                                            , i * mazeGenerator.mazeTileWidthAndLength
						                                            , mazeGenerator.wallZPlane)
						                              + mazeGenerator.theMaze.transform.position,
						                              mazeGenerator.theMaze.transform.rotation);

						mazeGenerator.wallObjectsMatrix [i, j] = wall;
                    }
                }
                //MAZE HINTS
                if ((i == 17 && j == 1) || (i == 17 && j == 17) ||   (i == 13 && j == 3) || (i == 13 && j == 9) ||(i == 11 && j == 1) || (i == 11 && j == 17) || (i == 9 && j == 7) )
                {
                    GameObject hint = Instantiate(hintPrefab
                                       , new Vector3(j * mazeGenerator.mazeTileWidthAndLength
                                                     , i * mazeGenerator.mazeTileWidthAndLength
                                                     , mazeGenerator.wallZPlane)
                                       + mazeGenerator.theMaze.transform.position,
                                       mazeGenerator.theMaze.transform.rotation);
                    hint.layer = 13;
                }

                if (i == 11 && j ==3)
                {
                    GameObject hint = Instantiate(hintPrefab
                                       , new Vector3(j * mazeGenerator.mazeTileWidthAndLength
                                                     , i * mazeGenerator.mazeTileWidthAndLength
                                                     , mazeGenerator.wallZPlane)
                                       + mazeGenerator.theMaze.transform.position,
                                       mazeGenerator.theMaze.transform.rotation);
                    hint.layer = 15;
                }

                if (i == 13 && j == 1 || i==9 && j ==1)
                {
                    GameObject hint = Instantiate(hintPrefab
                                       , new Vector3(j * mazeGenerator.mazeTileWidthAndLength
                                                     , i * mazeGenerator.mazeTileWidthAndLength
                                                     , mazeGenerator.wallZPlane)
                                       + mazeGenerator.theMaze.transform.position,
                                       mazeGenerator.theMaze.transform.rotation);
                    hint.layer = 16;
                }

                if (i ==7 && j == 7)
                {
                    GameObject hint = Instantiate(hintPrefab
                                       , new Vector3(j * mazeGenerator.mazeTileWidthAndLength
                                                     , i * mazeGenerator.mazeTileWidthAndLength
                                                     , mazeGenerator.wallZPlane)
                                       + mazeGenerator.theMaze.transform.position,
                                       mazeGenerator.theMaze.transform.rotation);
                    hint.layer = 17;
                }
            }
		}

        // From here mazeMatrix holds a copy of the tutorial layout, not the generated one;
        // getMazeMatrix returns this, and the opened exit and broken walls stay out of the layout.
        mazeMatrix = (bool[,])DataManager.TUTORIAL_MAZE_MATRIX.Clone();

        //SET WALL SPRITES
        for (int i = 0; i < lines; ++i)
        {
            for (int j = 0; j < columns; ++j)
            {
                // Sums the neighbour bits set out at the constants; a wall with walls at [i+1, j]
                // and [i-1, j] gets 1 + 4 = 5, VERTICAL_WALL.
                int wallSpriteId = 0;
                if (mazeMatrix[i ,j] == true)
                {
                    // Bounds checks stop edge cells from indexing outside the matrix; a neighbour
                    // off the grid counts as no wall.
                    if (j + 1 < columns)
                        if (mazeMatrix[i, j + 1] == true)
                            wallSpriteId += 2;
                    if (i + 1 < lines)
                        if (mazeMatrix[i + 1, j] == true)
                            wallSpriteId += 1;
                    if (j - 1 >= 0)
                        if (mazeMatrix[i, j - 1] == true)
                            wallSpriteId += 8;
                    if (i - 1 >= 0)
                        if (mazeMatrix[i - 1, j] == true)
                            wallSpriteId += 4;

                    // Only walls whose row and column are both even get a sprite; walls at other
                    // cells are made fully transparent, so what shows there is the two-tile-wide
                    // pieces at the even cells beside them.
                    if ((i % 2 == 0) && (j % 2 == 0))
                    {
                        // A wall with no wall neighbours scores 0, which has no case in
                        // getRequiredWallSprite and so gets a null sprite.
                        mazeGenerator.wallObjectsMatrix[i, j].GetComponent<SpriteRenderer>().sprite = getRequiredWallSprite(wallSpriteId);
                        // Sorting order falls by 10 per row: row 0 is 0 and row 18 is -180, so
                        // rows lower on screen draw over higher ones. The gap of 10 leaves room
                        // for items at -10 * row - 1.
                        mazeGenerator.wallObjectsMatrix[i, j].GetComponent<SpriteRenderer>().sortingOrder = -i*HORIZONTAL_WALL; //FOR Z-SPRITE SORTING
                    }
                    else
                    {
                        mazeGenerator.wallObjectsMatrix[i, j].GetComponent<SpriteRenderer>().color = Color.clear;
                    }
                }
            }
        }
        
        // Runs after the sprite pass because the exit and mailbox methods overwrite sprites on
        // rows 18 and 0.
        updateCharacters();

    }

    private void updateCharacters()
    {
        // 13 / 2 is 6, which is even and so a wall column in this layout; stepping back to 5 puts
        // the characters on an odd, open column.
        int center = mazeGenerator.mazeWidth / 2;
        if (center % 2 == 0)
        {
            --center; //FOR CORRECT MOVING BETWEEN LANES 
        }

        //MOVE DANGER TO START POINT
        updateDangerStartPosition(center);

        //INIT ACTOR
        updateActorStartPosition(center);

        //PLACE MAILBOX
        updateMailBoxStartPosition(center);

        // Spawns items 0 and 1, the two indices addItem has fixed cells for.
        for (int i = 0; i < 2; ++i)
        {
            addItem(i);
        }
    }
    private void updateActorStartPosition(int center)
    {
        // The actor starts on row mazeLength - 2 = 17, just below the top opening, in the center
        // column.
        float actorPosX = mazeGenerator.mazePosition.x + mazeGenerator.mazeTileWidthAndLength * center;
        float actorPosY = mazeGenerator.mazePosition.y + mazeGenerator.mazeTileWidthAndLength * (mazeGenerator.mazeLength - 2);
        Vector2 actorPos = new Vector2(actorPosX, actorPosY);

        actor.transform.position = actorPos;
    }
    private void updateDangerStartPosition(int center)
    {
        // The danger starts on row mazeLength = 19, one step above the top row 18 and so outside
        // the grid.
        Vector2 dangerPos = new Vector2(mazeGenerator.mazePosition.x + mazeStep.x * center, mazeGenerator.mazePosition.y + mazeStep.y * mazeGenerator.mazeLength);
        GameObject.Find("Dangers").transform.position = dangerPos;

        // A raycast with zero length and zero direction tests only the point itself; any wall
        // collider found there has its sprite hidden.
        RaycastHit2D hit = Physics2D.Raycast(dangerPos, Vector2.zero, 0, wallLayer);
        if (hit && hit.collider)
        {
            hit.collider.GetComponent<SpriteRenderer>().color = Color.clear;
        }

        Sprite currentSprite;
        // The walls either side of the opening on row 18 (columns 4 and 6 when center is 5) get a
        // corner sprite if row 17 below them is wall, else an end cap.
        if (mazeMatrix[mazeGenerator.mazeLength - 2, center - 1] == true)
        {
            currentSprite = getRequiredWallSprite(UPPER_RIGHT_EDGE_WALL);
        }
        else
        {
            currentSprite = getRequiredWallSprite(RIGHT_END_WALL);
        }
        mazeGenerator.wallObjectsMatrix[mazeGenerator.mazeLength - 1, center - 1].GetComponent<SpriteRenderer>().sprite = currentSprite;

        Sprite secondSprite;
        if (mazeMatrix[mazeGenerator.mazeLength - 2, center + 1] == true)
        {
            secondSprite = getRequiredWallSprite(UPPER_LEFT_EDGE_WALL);
        }
        else
        {
            secondSprite = getRequiredWallSprite(LEFT_END_WALL);
        }
        mazeGenerator.wallObjectsMatrix[mazeGenerator.mazeLength - 1, center + 1].GetComponent<SpriteRenderer>().sprite = secondSprite;

        // Disabling the row 18 wall at center opens the exit; mazeMatrix still marks that cell as
        // wall.
        mazeGenerator.wallObjectsMatrix[mazeGenerator.mazeLength - 1, center].SetActive(false);

        // Invisible walls enclose the danger on the left, above and right and at the two cells
        // diagonally below, which leaves only the opening directly beneath it.
        GameObject tempWall = Instantiate<GameObject>(wallPrefab, new Vector2(dangerPos.x - mazeStep.x, dangerPos.y), Quaternion.Euler(0, 0, 0));
        tempWall.GetComponent<SpriteRenderer>().color = Color.clear;

        // Clones of tempWall keep its clear colour.
        Instantiate<GameObject>(tempWall, new Vector2(dangerPos.x, dangerPos.y + mazeStep.y), Quaternion.Euler(0, 0, 0));
        Instantiate<GameObject>(tempWall, new Vector2(dangerPos.x + mazeStep.x, dangerPos.y), Quaternion.Euler(0, 0, 0));

        Instantiate<GameObject>(tempWall, new Vector2(dangerPos.x - mazeStep.x, dangerPos.y - mazeStep.y), Quaternion.Euler(0, 0, 0));
        Instantiate<GameObject>(tempWall, new Vector2(dangerPos.x + mazeStep.x, dangerPos.y - mazeStep.y), Quaternion.Euler(0, 0, 0));
    }
    private void updateMailBoxStartPosition(int center)
    {
        Sprite currentSprite;
        // Mirrors the top exit: the row 0 walls at center - 1 and center + 1 take a corner or end
        // sprite depending on row 1.
        if (mazeMatrix[1, center - 1] == true)
        {
            currentSprite = getRequiredWallSprite(LOWER_RIGHT_EDGE_WALL);
        }
        else
        {
            currentSprite = getRequiredWallSprite(RIGHT_END_WALL);
        }
        mazeGenerator.wallObjectsMatrix[0, center - 1].GetComponent<SpriteRenderer>().sprite = currentSprite;

        Sprite secondSprite;
        if (mazeMatrix[1, center + 1] == true)
        {
            secondSprite = getRequiredWallSprite(LOWER_LEFT_EDGE_WALL);
        }
        else
        {
            secondSprite = getRequiredWallSprite(LEFT_END_WALL);
        }
        mazeGenerator.wallObjectsMatrix[0, center + 1].GetComponent<SpriteRenderer>().sprite = secondSprite;

        // Only the matrix is opened here; this method does not change the row 0 wall object at
        // center.
        mazeMatrix[0, center] = false;

        float mailboxPosX = mazeGenerator.mazePosition.x + mazeStep.x * center;
        // The mailbox sits one step below row 0, outside the grid, in the center column.
        float mailboxPosY = mazeGenerator.mazePosition.y - mazeStep.y;
        Vector3 mailboxPos = new Vector3(mailboxPosX, mailboxPosY, 0);

        // Both lookups are by name, so objects named "Mailbox" and "Mailbox/Sprite" must exist in
        // the scene.
        GameObject mailbox = GameObject.Find("Mailbox");
        mailbox.transform.position = mailboxPos;

        float spritePosX = mailbox.transform.position.x + 1.429f;//HARDCODE!!!!!
        float spritePosY = mailbox.transform.position.y - 0.018f + mazeStep.y * 0.4f;
        Vector3 spritePos = new Vector3(spritePosX, spritePosY, 0);

        GameObject mailSprite = GameObject.Find("Mailbox/Sprite");
        mailSprite.transform.position = spritePos;
    }

    public void addItem(int count)
    {
        int itemPosX = 0;
        int itemPosY = 0;

        // Index 0 places the item at column 7, row 7 and index 1 at column 3, row 17; any other
        // index falls back to column 0, row 0.
        if (count == 0)
        {
            itemPosX = 7;
            itemPosY = 7;
        }

        if (count == 1)
        {
            itemPosX = 3;
            itemPosY = 17;
        }


        float respPosX = mazeGenerator.mazePosition.x + mazeGenerator.mazeTileWidthAndLength * itemPosX;
        // The 0.3 lifts the item above its cell's center.
        float respPosY = mazeGenerator.mazePosition.y + mazeGenerator.mazeTileWidthAndLength * itemPosY + 0.3f;
        Vector2 itemPos = new Vector2(respPosX, respPosY);

        GameObject item = Instantiate<GameObject>(itemPrefab, itemPos, Quaternion.Euler(0, 0, 0));
        // An item on row 7 gets -71, so it draws behind the walls of its own row (-70) and in
        // front of row 8 (-80).
        item.GetComponentInChildren<MeshRenderer>().sortingOrder = -itemPosY * HORIZONTAL_WALL - 1;

        // After a random wait of 0 to 1 seconds the animation name is cleared and then set to
        // "animation", which starts it again as a loop; the random wait means the items do not
        // animate in step.
        DOTween.Sequence()
            .AppendInterval(Random.Range(0f, 1f))
            .AppendCallback(() =>
            {
                item.GetComponentInChildren<MeshRenderer>().GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
                item.GetComponentInChildren<MeshRenderer>().GetComponent<SkeletonAnimation>().AnimationName = "animation";
                item.GetComponentInChildren<MeshRenderer>().GetComponent<SkeletonAnimation>().loop = true;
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
        // Half the maze's width and height in world units; with a tile of 0.5 that is 3.25 by
        // 4.75.
        return new Vector2(mazeGenerator.mazeWidth * mazeGenerator.mazeTileWidthAndLength / 2,
        mazeGenerator.mazeLength * mazeGenerator.mazeTileWidthAndLength / 2);
    }

	Sprite getRequiredWallSprite(int wallSpriteId)
	{
		Sprite newSprite = null;

		// Picks a random sprite from the pool for the id; the integer Random.Range excludes its
		// upper bound, so every entry can be picked. Ids with no case, including 0, return null.
		switch(wallSpriteId)
		{
		case HORIZONTAL_WALL:
			newSprite = horizontalWall[Random.Range(0, horizontalWall.Count)];
			break;
		case VERTICAL_WALL:
			newSprite = verticalWall[Random.Range(0, verticalWall.Count)];
			break;
		case CROSSROAD_WALL:
			newSprite = crossroadWall[Random.Range(0, crossroadWall.Count)];
			break;
		case UPPER_CROSS_WALL:
			newSprite = upperCrossWall[Random.Range(0, upperCrossWall.Count)];
			break;
		case LOWER_CROSS_WALL:
			newSprite = lowerCrossWall[Random.Range(0, lowerCrossWall.Count)];
			break;
		case LEFT_CROSS_WALL:
			newSprite = leftCrossWall[Random.Range(0, leftCrossWall.Count)];
			break;
		case RIGHT_CROSS_WALL:
			newSprite = rightCrossWall[Random.Range(0, rightCrossWall.Count)];
			break;
		case UPPER_END_WALL:
			newSprite = upperEndWall[Random.Range(0, upperEndWall.Count)];
			break;
		case LOWER_END_WALL:
			newSprite = lowerEndWall[Random.Range(0, lowerEndWall.Count)];
			break;
		case LEFT_END_WALL:
			newSprite = leftEndWall[Random.Range(0, leftEndWall.Count)];
			break;
		case RIGHT_END_WALL:
			newSprite = rightEndWall[Random.Range(0, rightEndWall.Count)];
			break;
		case UPPER_LEFT_EDGE_WALL:
			newSprite = upperLeftEdgeWall[Random.Range(0, upperLeftEdgeWall.Count)];
			break;
		case UPPER_RIGHT_EDGE_WALL:
			newSprite = upperRightEdgeWall[Random.Range(0, upperRightEdgeWall.Count)];
			break;
		case LOWER_LEFT_EDGE_WALL:
			newSprite = lowerLeftEdgeWall[Random.Range(0, lowerLeftEdgeWall.Count)];
			break;
		case LOWER_RIGHT_EDGE_WALL:
			newSprite = lowerRightEdgeWall[Random.Range(0, lowerRightEdgeWall.Count)];
			break;
		default:
			break;
		}
		return newSprite;
	}

    //OUTSIDE QUERIES && PUBLIC METHODS TO FRIEND METHODS
    public MazeGenerator getMazeGenerator()
    {
        return mazeGenerator;
    }
    public bool[,] getMazeMatrix()
    {
        return mazeMatrix;
    }
    public void getPointOnBoard(Vector2 pointInWorld, out int line, out int column)
    {
        // Reverses the cell placement: with mazePosition.x = -3, a step of 0.5 and x = -0.4, (2.6
        // / 0.5) = 5.2 rounds to column 5. Math.Round sends exact halves to the even neighbour.
        column = (int)System.Math.Round((pointInWorld.x - mazeGenerator.mazePosition.x) / mazeStep.x);
        line = (int)System.Math.Round((pointInWorld.y - mazeGenerator.mazePosition.y) / mazeStep.y);
    }
}
