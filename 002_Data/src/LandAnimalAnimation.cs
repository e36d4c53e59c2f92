/*
 * Animates a land animal ridden by the character. It fires the ride trigger on mount and maps left
 * and right moves onto animator bools, or onto direct Change clips. Moves are ignored while
 * dismounting.
 */
using UnityEngine;

public class LandAnimalAnimation : CharacterAnimalAnimation
{
    protected override void AnimalMountStart(AnimalSpirit animalSpirit, EventServer.MountType mountType)
    {
        // The ride trigger is set before the base mount logic runs.
        animator.SetTrigger("ride");
        base.AnimalMountStart(animalSpirit, mountType);
    }

    protected override void AnimalMove(EventServer.MovementType movementType)
    {
        if (!m_isDismounting)
        {
            switch (movementType)
            {
                case EventServer.MovementType.Left:
                    // With a horizontal bool already set, only the opposite bool is cleared and
                    // the Change clip plays. So Left then Left again replays ChangeLeft with left
                    // still true.
                    if (animator.GetBool("left") || animator.GetBool("right"))
                    {
                        animator.SetBool("right", false);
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
                        animator.SetBool("left", false);
                        animator.Play("ChangeRight");
                    }
                    else
                    {
                        animator.SetBool("right", true);
                    }
                    break;
            }

            base.AnimalMove(movementType);
        }
    }

    public override void ResetAllAnimations()
    {
        // Clears the ride trigger and both direction bools.
        animator.ResetTrigger("ride");
        animator.SetBool("left", false);
        animator.SetBool("right", false);
    }
}
