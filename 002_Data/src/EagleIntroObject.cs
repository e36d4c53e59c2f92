/*
 * Forwards the eagle intro clip's animation event to EventServer, casting its int parameter to
 * EagleDropInPhase.
 */
using UnityEngine;

public class EagleIntroObject : MonoBehaviour
{
    public GameObject character;
    public GameObject skateboard;

    public void EagleDropInAnimationEvent(int animationPhase)
    {
        EventServer.EagleDropInAnimationPhase((EventServer.EagleDropInPhase)animationPhase);
    }
}
