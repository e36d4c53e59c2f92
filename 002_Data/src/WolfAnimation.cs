/*
 * Drives the wolf mount's animator. While mounted, it turns jump, fall and land events and
 * obstacle moves into up and down flags and a land trigger, then passes moves on to the base
 * class.
 */
using UnityEngine;

public class WolfAnimation : LandAnimalAnimation 
{
    protected override void AnimalMountStart( AnimalSpirit animalSpirit, EventServer.MountType mountType )
    {
        // Handlers are added only on mount and removed when dismount finishes, so a dismounted
        // wolf ignores these events.
        EventServer.JumpEvent += HandleJumpEvent;
        EventServer.FallEvent += HandleFallEvent;
		EventServer.LandEvent += HandleLandEvent;

        base.AnimalMountStart( animalSpirit, mountType );
    }

    private void HandleFallEvent( bool activate )
    {
        // Only the start of a fall sets the down flag; a false value does nothing.
        if( activate == true )
        {
            AnimalMove( EventServer.MovementType.Down );
        }
    }

    private void HandleJumpEvent()
    {
        AnimalMove( EventServer.MovementType.Up );
    }

	private void HandleLandEvent( bool activate )
	{
		animator.SetTrigger( "land" );
	}

    public override void HandleAvoidObstacleEvent( EventServer.MovementType movementType )
    {
        // The obstacle's movement type goes straight to AnimalMove.
        AnimalMove( movementType );
    }

    protected override void AnimalMove( EventServer.MovementType movementType )
    {
        switch( movementType )
        {
            case EventServer.MovementType.Up:
                animator.SetBool("up", true);
                break;

            case EventServer.MovementType.Down:
                animator.SetBool("down", true);
                break;

            case EventServer.MovementType.Land:
                animator.SetTrigger("land");
                break;
        }

        base.AnimalMove( movementType );
    }

    /// <summary>
    /// Clears the flags and trigger that AnimalMove sets, without calling the base reset.
    /// </summary>
    public override void ResetAllAnimations()
    {
        animator.SetBool("up", false);
        animator.SetBool("down", false);
        animator.ResetTrigger("land");
    }

    protected override void AnimalDismountFinish( AnimalSpirit animalSpirit )
    {
        EventServer.JumpEvent -= HandleJumpEvent;
        EventServer.FallEvent -= HandleFallEvent;
		EventServer.LandEvent -= HandleLandEvent;

        base.AnimalDismountFinish( animalSpirit );
    }
}
