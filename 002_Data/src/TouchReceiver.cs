/*
 * Base class for objects that receive touch gestures through the abstract OnGesture callback.
 */
using UnityEngine;

public abstract class TouchReceiver : PSBehaviour
{
	public abstract void OnGesture(Gesture gesture);
}
