/*
 * Moves its object one world unit right every second: each Update with no tween running starts a
 * one-second linear move.
 */
using DG.Tweening;
using UnityEngine;

public class ItemRunPrefabScript : MonoBehaviour
{

    private int currentX;
    private int currentY;
    private int newX;
    private int newY;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (!inAnimation)
	    {
	        moveToNewPoint(choiceNewTarget());
	    }
	}

    private void moveToNewPoint(Vector2 newPos)
    {
        inAnimation = true;
        var seq = DOTween.Sequence();
        seq.Append(transform.DOMove(newPos, 1f).SetEase(Ease.Linear)).AppendCallback(() =>
        {
            inAnimation = false;
        });
    }

    /// <summary>
    /// Set when a move starts and cleared by its callback, so moves never overlap.
    /// </summary>
    private bool inAnimation;
    private Vector2 choiceNewTarget()
    {
       return new Vector2(transform.position.x + 1, transform.position.y);
    }
}
