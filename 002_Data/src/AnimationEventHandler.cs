/*
 * Base of the components that receive a model's Animation Events. The animator calls the
 * subclass's public methods by the function names set on the clips.
 */
using UnityEngine;

public class AnimationEventHandler : MonoBehaviour {
}
