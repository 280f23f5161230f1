/*
 * Switches the waiter's Animator between a snapshot state and idle by state name, both set in the
 * inspector.
 */
using UnityEngine;

// Анимации официанта
public class CharacterSpriteController : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private string snapshotState = "Snapshot";
    [SerializeField]
    private string idleState = "Idle";

    private void Awake()
    {
        // Falls back to an Animator on the same object.
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
    }

    public void PlayAnimateSnapshot()
    {
        animator.Play(snapshotState);
    }

    public void ExitSnapshotAnimate()
    {
        animator.Play(idleState);
    }
}
