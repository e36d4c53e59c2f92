/*
 * Relays Animation Events fired by the character's clips to the static EventServer. It turns
 * string or int clip parameters into the enum values the server expects. Each public method name
 * must match the function name set on a clip, because the animator binds events by name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// To match Animation Events with c# functions
/// </summary>
public class CharacterAnimationEventHandler : AnimationEventHandler
{
    private static Dictionary<string, int> KAnimals;
    
    public void DropInCamera()
    {
        EventServer.DropInCamera();
    }

    public void SpiritOfferingAnimationEvent()
    {
        EventServer.SpiritOffering();
    }

    public void SpiritDropIn()
    {
        EventServer.SpiritJump(StateGiftToSpirit.SpiritJumpPhase.DROPPING_BACK_IN);
    }

    public void DropInWalk()
    {
        EventServer.DropInWalk();
    }

    public void StopDeathAnimation()
    {
        // Looks up CharacterAnimation on the same GameObject at each call and resets its time
        // there.
        this.gameObject.GetComponent<CharacterAnimation>().ResetTime();
    }

    public void AnimalMountFinish(string animal)
    {
        // The string entered on the clip's event is converted by
        // GlobalFunctions.ConvertStringToSpiritAnimal before it is forwarded.
        EventServer.AnimalMountFinish(GlobalFunctions.ConvertStringToSpiritAnimal(animal));
    }

    public void AnimalDismountComplete(string animal)
    {
        EventServer.AnimalDismountFinish(GlobalFunctions.ConvertStringToSpiritAnimal(animal));
    }

    public void EagleDropInAnimationEvent(int animationPhase)
    {
        // The clip's int is cast straight to EagleDropInPhase with no range check, so clip values
        // must follow the enum's numeric order.
        EventServer.EagleDropInAnimationPhase((EventServer.EagleDropInPhase)animationPhase);
    }

    private EventServer.MountType GetMountType(string side)
    {
        // Matching is case-sensitive, and any other side string, including null, falls to the
        // default of Top.
        switch (side)
        {
            case "top":
                return EventServer.MountType.Top;
            case "bottom":
                return EventServer.MountType.Bottom;
            case "rear":
                return EventServer.MountType.Rear;
            case "left":
                return EventServer.MountType.Left;
            case "right":
                return EventServer.MountType.Right;
            default:
                return EventServer.MountType.Top;
        }
    }
}
