using DG.Tweening;
using UnityEngine;

/// <summary>
/// One cell of the board: its kind, the player's swipe and its animations. GameController moves,
/// matches and deletes the blocks.
/// </summary>
public class Block : MonoBehaviour
{
    //Order of the kinds follows GameController.spritesBlocks
    public enum EBlockType { Empty, Fire, Water, Earth, Air }

    public delegate void StartCalc(Block block, int dx, int dy);
    public event StartCalc OnStartCalc;   //Swipe of the block by dx or dy

    public int x;
    public int y;
    public SpriteRenderer sr;
    public Animator animator;
    public EBlockType type;
    public Vector3 toPos;         //Where the next move takes the block
    public int toSortingOrder;    //Sorting order after the move
    public bool isInput;
    public bool isAnimation;
    public bool isFall;
    public bool isRebel;
    public bool isDelete;

    //Every trigger of the animator; the last two are the random idle actions
    static readonly string[] triggers = { "idle", "angry", "rebel", "blink", "jump" };

    Vector3 downPosition;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void OnMouseDown()
    {
        downPosition = Input.mousePosition;
    }

    void OnMouseUp()
    {
        Vector3 delta = Input.mousePosition - downPosition;
        if (!isInput || delta.magnitude == 0) return;
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            OnStartCalc(this, delta.x > 0 ? 1 : -1, 0);
        else
            OnStartCalc(this, 0, delta.y > 0 ? 1 : -1);
    }

    public void AnimationMove()
    {
        //Over the other blocks while moving
        sr.sortingOrder = GameController.instance.maxSorting;
        transform.DOLocalMove(toPos, 0.2f).OnComplete(() =>
        {
            sr.sortingOrder = toSortingOrder;
            isAnimation = false;
        });
    }

    public void RebelAnimation()
    {
        if (isRebel)
        {
            animator.SetTrigger("rebel");
            isRebel = false;
        }
    }

    public void DeleteObject()
    {
        animator.enabled = false;
        transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            type = EBlockType.Empty;
            sr.sprite = null;
            isInput = false;
            isDelete = false;
        });
    }

    public void SetAnimator()
    {
        animator.enabled = true;
    }

    public void ClearAnimator()
    {
        ResetAllTriggers();
        animator.enabled = false;
    }

    public void StartIdle()
    {
        //Angry when a block sits on top
        animator.SetTrigger(GameController.instance.isAngry(x, y) ? "angry" : "idle");
    }

    public void InvokeActionAnim()
    {
        Invoke("ActionAnim", Random.Range(3f, 8f));
    }

    void ActionAnim()
    {
        animator.SetTrigger(triggers[Random.Range(3, triggers.Length)]);
        InvokeActionAnim();
    }

    public void ResetAllTriggers()
    {
        foreach (string trigger in triggers)
        {
            animator.ResetTrigger(trigger);
        }
    }
}
