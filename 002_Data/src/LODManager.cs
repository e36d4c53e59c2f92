/*
 * Holds an inspector-set MeshExploder reference and has no behaviour of its own.
 */
using UnityEngine;

public class LODManager : MonoBehaviour
{
	public MeshExploder meshExploder = null;
}
