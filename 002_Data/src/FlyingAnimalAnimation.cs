/*
 * Animates the flying animal the character rides. It picks a mount trigger from the mount side and
 * enables the coin trigger only while mounted. It maps lane and height moves onto animator bools,
 * or plays a Change clip directly when a move comes in while another is still set. Wing-flap
 * sounds come from an animation event and play only while the flying power-up state is active.
 */
using UnityEngine;
using DG.Tweening;

public class FlyingAnimalAnimation : CharacterAnimalAnimation
{
    /// <summary>
    /// Enabled from mount start until dismount start.
    /// </summary>
    public BoxCollider coinTrigger;

    public void PlayFlap(int clip)
    {
        // Both the state machine check and the StateFlyingPW check must pass, so flaps from clips
        // played outside that state stay silent.
        if (GameLogic.GetInstance().stateMachine != null && GameLogic.GetInstance().stateMachine.HasState(typeof(StateFlyingPW)))
            AudioManager.Instance.PlayOne(AudioManager.Clip.ANIMAL_Eagle_WingFlap);
    }

    public void SwoopIn()
    {
        Sequence seq = DOTween.Sequence();
        // From() makes the tween start at the local offset (0, 15, -25) and ease back over 3
        // seconds to the position the object had when the tween was built.
        seq.Append(DOTween.To(() => m_transform.localPosition, x => m_transform.localPosition = x, Vector3.forward * -25f + Vector3.up * 15, 3).From().SetEase(Ease.OutSine));

        seq.Play();

    }

    protected override void AnimalMountStart(AnimalSpirit animalSpirit, EventServer.MountType mountType)
    {
        // Top uses mount_top, and every other side shares mount_bottom.
        switch (mountType)
        {
            case EventServer.MountType.Top:
                animator.SetTrigger("mount_top");
                break;
            case EventServer.MountType.Bottom:
            case EventServer.MountType.Rear:
            case EventServer.MountType.Left:
            case EventServer.MountType.Right:
                animator.SetTrigger("mount_bottom");
                break;
        }

        // Enabled after the mount trigger is set, so the coin trigger stays on for the whole ride.
        coinTrigger.enabled = true;
    }

    protected override void AnimalDismountStart(AnimalSpirit animalSpirit)
    {
        // Disabled before the base dismount runs, so no coins are gathered during dismount.
        coinTrigger.enabled = false;
        base.AnimalDismountStart(animalSpirit);
    }

    protected override void AnimalMove(EventServer.MovementType movementType)
    {
        // Moves are ignored entirely while dismounting.
        if (!m_isDismounting)
        {
            switch (movementType)
            {
                case EventServer.MovementType.Left:
                    // A second horizontal move clears all bools and triggers, then jumps straight
                    // to the Change clip. For example, Left then Right sets left, then plays
                    // ChangeRight with every bool cleared.
                    if (animator.GetBool("left") || animator.GetBool("right"))
                    {
                        ResetAllAnimations();
                        animator.Play("ChangeLeft");
                    }
                    else
                    {
                        animator.SetBool("left", true);
                    }
                    break;

                case EventServer.MovementType.Right:
                    if (animator.GetBool("left") || animator.GetBool("right"))
                    {
                        ResetAllAnimations();
                        animator.Play("ChangeRight");
                    }
                    else
                    {
                        animator.SetBool("right", true);
                    }
                    break;

                case EventServer.MovementType.Up:
                    // Up and down follow the same pattern. ResetAllAnimations clears all four
                    // bools, so a vertical change also drops a pending horizontal bool.
                    if (animator.GetBool("up") || animator.GetBool("down"))
                    {
                        ResetAllAnimations();
                        animator.Play("ChangeUp");
                    }
                    else
                    {
                        animator.SetBool("up", true);
                    }
                    break;

                case EventServer.MovementType.Down:
                    if (animator.GetBool("up") || animator.GetBool("down"))
                    {
                        ResetAllAnimations();
                        animator.Play("ChangeDown");
                    }
                    else
                    {
                        animator.SetBool("down", true);
                    }
                    break;
            }

            // The base move runs after the animator has been updated.
            base.AnimalMove(movementType);
        }
    }

    public override void ResetAllAnimations()
    {
        animator.SetBool("left", false);
        animator.SetBool("right", false);
        animator.SetBool("down", false);
        animator.SetBool("up", false);
        animator.ResetTrigger("mount_top");
        animator.ResetTrigger("mount_bottom");
    }
}
