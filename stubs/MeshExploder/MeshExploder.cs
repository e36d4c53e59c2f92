/*
 * Stand-in for the MeshExploder asset-store script, written for this game's headless build from its
 * callers (CharacterAnimation, UnlockUIBackground, Dreidel, LODManager, Visibility). Breaking
 * the mesh into flying pieces is rendering: Explode makes the object that would hold the pieces, empty,
 * at the exploder's place, and hands it back for the caller to destroy later.
 */
using UnityEngine;

public class MeshExploder : MonoBehaviour
{
	public GameObject Explode(bool value)
	{
		GameObject pieces = new GameObject(name + " (exploded)");
		pieces.transform.position = transform.position;
		pieces.transform.rotation = transform.rotation;
		return pieces;
	}
}
