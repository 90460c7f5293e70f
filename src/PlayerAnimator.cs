/*
 * Converts movement input into animator parameters and sprite facing. It keeps two facing flags
 * that persist while input is idle. Other code uses them to orient the death body and, through
 * GetDegrees, to aim hit particles.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PlayerAnimator : MonoBehaviour
{
    private Animator animator;
    public AnimationCurve deathCurve;
    public bool lookingDown = true;
    public bool lookingLeft = true;

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        var x = Input.GetAxis("Horizontal");
        var y = Input.GetAxis("Vertical");

        // Purely horizontal movement counts as looking down. Otherwise the sign of vertical input
        // decides, and small input leaves the flag unchanged.
        if(Mathf.Abs(x) > 0.1f && Mathf.Abs(y) < 0.1f)
        {
            lookingDown = true;
        }
        else if(y > 0.1f)
        {
            lookingDown = false;
        }
        else if(y < -0.1f)
        {
            lookingDown = true;
        }

        animator.SetBool("LookingDown", lookingDown);

        if (x > 0.1f)
        {
            lookingLeft = false;
        }
        else if(x < -0.1f)
        {
            lookingLeft = true;
        }

        var direction = new Vector3(x, 0, y);
        var moving = direction.magnitude >= 0.1f;
        animator.SetFloat("X", x);
        animator.SetFloat("Y", y);
        animator.SetBool("Moving", moving);

        // Facing right flips by default and looking down inverts that. For example, down-left
        // gives flipX false and scale.x 1, while down-right gives −1.
        var flipX = !lookingLeft;
        if(lookingDown)
        {
            flipX = !flipX; 
        }
        var scale = transform.localScale;
        // Overwrites x scale with ±1, so any other x scale set on this object is lost.
        scale.x = flipX ? -1 : 1;
        transform.localScale = scale;
    }

    [ContextMenu("Test Hit")]
    public void OnHit()
    {
        animator.SetTrigger("Hit");
    }

    [ContextMenu("Die")]
    public void OnDeath()
    {
        var deadTransform = transform.Find("DeadBody");
        // Hides the animated sprite and shows the DeadBody child, which is mirrored when the
        // player faced left.
        animator.gameObject.SetActive(false);
        deadTransform.gameObject.SetActive(true);

        if(lookingLeft)
        {
            var scale = deadTransform.localScale;
            scale.x *= -1;
            deadTransform.localScale = scale;
        }

        // The body rises one unit in 0.6 s, then falls back the same unit in 0.4 s.
        deadTransform.DOBlendableLocalMoveBy(new Vector3(0, 1, 0), 0.6f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            deadTransform.DOBlendableLocalMoveBy(new Vector3(0, -1, 0), 0.4f).SetEase(Ease.InQuad);
        });
    }

    public float GetDegrees()
    {
        // Returns a fixed yaw in degrees for each of the four facing combinations. Up-right falls
        // through to 25.
        if (lookingDown && lookingLeft)
        {
            return 244;
        }
        if (lookingDown && !lookingLeft)
        {
            return 126;
        }
        if (!lookingDown && lookingLeft)
        {
            return -45;
        }

        return 25;
    }
}
