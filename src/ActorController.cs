using UnityEngine;

/// <summary>
/// Moves the actor from cell centre to cell centre through the open wall slots of the maze matrix,
/// breaks the wall it faces on a double tap, and picks up items, dies in the hazard and wins at
/// the mailbox.
/// </summary>
public class ActorController : MonoBehaviour
{
    private GameController gameController;
    private MazeController mazeController;

    // Start while standing, else the way the actor moves.
    private Direction moveDirection = Direction.Start;
    // The swiped way not taken yet; Start when there is none.
    private Direction wantedDirection = Direction.Start;
    // The last way taken: the side a double tap breaks.
    private Direction faceDirection = Direction.Start;
    // The cell the actor stands on or has just left.
    private int line;
    private int column;

    void Start()
    {
        gameController = GameObject.Find("GameController").GetComponent<GameController>();
        mazeController = GameObject.Find("MazeController").GetComponent<MazeController>();
    }

    void Update()
    {
        if (!gameController.isGameStarted() || gameController.isGameFinished())
        {
            return;
        }
        Direction swipeDirection = gameController.getSwipeDirection();
        if (swipeDirection != Direction.Start)
        {
            wantedDirection = swipeDirection;
        }
        if (moveDirection == Direction.Start)
        {
            mazeController.getPointOnBoard(transform.position, out line, out column);
        }
        if (gameController.getIsDoubleTapPerfomed())
        {
            breakWall();
        }

        if (moveDirection == Direction.Start)
        {
            // A closed way is dropped.
            if (wantedDirection != Direction.Start && isOpen(line, column, wantedDirection))
            {
                startMove(wantedDirection);
            }
            wantedDirection = Direction.Start;
            return;
        }
        if (wantedDirection == opposite(moveDirection))
        {
            // Turns back at once: the cell just left becomes the target.
            line += 2 * lineStep(moveDirection);
            column += 2 * columnStep(moveDirection);
            startMove(wantedDirection);
        }
        else if (wantedDirection != Direction.Start && wantedDirection != moveDirection && isOpen(line, column, wantedDirection)
            && Vector2.Distance(transform.position, getCellCentre(line, column)) <= gameController.getControlTolerance())
        {
            // A turn asked for just after a crossing: back to its centre, then that way.
            transform.position = getCellCentre(line, column);
            startMove(wantedDirection);
        }

        Vector2 target = getCellCentre(line + 2 * lineStep(moveDirection), column + 2 * columnStep(moveDirection));
        float distance = gameController.getActorSpeed() * mazeController.getMazeStep().x * Time.deltaTime;
        transform.position = Vector2.MoveTowards(transform.position, target, distance);
        if ((Vector2)transform.position == target)
        {
            line += 2 * lineStep(moveDirection);
            column += 2 * columnStep(moveDirection);
            if (wantedDirection != Direction.Start && isOpen(line, column, wantedDirection))
            {
                startMove(wantedDirection);
            }
            else if (!isOpen(line, column, moveDirection))
            {
                moveDirection = Direction.Start;
                playClip(GameController.STOP_AUDIO_CLIP);
            }
        }
    }

    private void startMove(Direction direction)
    {
        moveDirection = direction;
        faceDirection = direction;
        wantedDirection = Direction.Start;
        gameController.getStepAudioSource().Play();
    }

    /// <summary>
    /// Breaks the wall next to the cell the actor stands on or moves to, on the side it faces, if
    /// that wall lies inside the outer ring; it spends an item.
    /// </summary>
    private void breakWall()
    {
        if (gameController.getItemCount() <= 0)
        {
            return;
        }
        bool[,] mazeMatrix = mazeController.getMazeMatrix();
        int wallLine = line + 2 * lineStep(moveDirection) + lineStep(faceDirection);
        int wallColumn = column + 2 * columnStep(moveDirection) + columnStep(faceDirection);
        if (wallLine > 0 && wallLine < mazeMatrix.GetLength(0) - 1 && wallColumn > 0 && wallColumn < mazeMatrix.GetLength(1) - 1
            && mazeMatrix[wallLine, wallColumn])
        {
            mazeMatrix[wallLine, wallColumn] = false;
            Destroy(mazeController.getMazeGenerator().wallObjectsMatrix[wallLine, wallColumn]);
            gameController.decrementItemCount();
        }
    }

    /// <summary>
    /// A way is open when the wall slot next to the cell that way is false in the matrix, or lies
    /// outside it (only the opened exit leads out).
    /// </summary>
    private bool isOpen(int fromLine, int fromColumn, Direction direction)
    {
        bool[,] mazeMatrix = mazeController.getMazeMatrix();
        int slotLine = fromLine + lineStep(direction);
        int slotColumn = fromColumn + columnStep(direction);
        return slotLine < 0 || slotColumn < 0 || slotLine >= mazeMatrix.GetLength(0) || slotColumn >= mazeMatrix.GetLength(1)
            || !mazeMatrix[slotLine, slotColumn];
    }

    private Vector2 getCellCentre(int cellLine, int cellColumn)
    {
        return mazeController.getMazeGenerator().mazePosition + new Vector2(cellColumn, cellLine) * mazeController.getMazeStep().x;
    }

    // Front is up the screen, one row higher.
    private static int lineStep(Direction direction)
    {
        return direction == Direction.Front ? 1 : direction == Direction.Back ? -1 : 0;
    }

    private static int columnStep(Direction direction)
    {
        return direction == Direction.Right ? 1 : direction == Direction.Left ? -1 : 0;
    }

    private static Direction opposite(Direction direction)
    {
        switch (direction)
        {
            case Direction.Front:
                return Direction.Back;
            case Direction.Back:
                return Direction.Front;
            case Direction.Left:
                return Direction.Right;
            case Direction.Right:
                return Direction.Left;
        }
        return Direction.Start;
    }

    private void playClip(int clip)
    {
        gameController.getAdditionalAudioSource().clip = gameController.getOtherAudioClips()[clip];
        gameController.getAdditionalAudioSource().Play();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        int layer = 1 << coll.gameObject.layer;
        if ((layer & gameController.getItemLayer()) != 0)
        {
            gameController.incrementItemCount();
            Destroy(coll.gameObject);
        }
        else if ((layer & gameController.getDangerLayer()) != 0)
        {
            playClip(GameController.DEATH_AUDIO_CLIP);
            gameController.gameOver();
        }
        else if ((layer & gameController.getFinishLayer()) != 0)
        {
            playClip(GameController.WIN_AUDIO_CLIP);
            gameController.gameWin();
        }
    }
}
