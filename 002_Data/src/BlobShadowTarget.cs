/*
 * A point of a character model that the blob shadow can follow. The character's model lists its
 * targets, and BlobShadowManager keeps the shadow under the one of the chosen type.
 */
using UnityEngine;

public class BlobShadowTarget : MonoBehaviour {

	// The target kinds: the two that BlobShadowTargetType names, and the model's centre.
	public enum TargetType {
		SKATEBOARD = (int)BlobShadowTargetType.SKATEBOARD,
		TORSO = (int)BlobShadowTargetType.TORSO,
		CENTER
	}

	public TargetType targetType;
}
