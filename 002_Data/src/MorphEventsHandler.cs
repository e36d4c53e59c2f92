/*
 * Switches which of several morph meshes is visible. MorphEventStart shows the mesh at a given
 * index, and MorphEventEnd leaves only the most recently started mesh active.
 */
using UnityEngine;

public class MorphEventsHandler : MonoBehaviour {

	public GameObject[] morphMeshes;
	
	private int m_meshIndex = 0;

	void Start () {
		
	}

	void Update () {
		
	}

	void OnEnable () {
		// Enabling the object resets the display to mesh 0 only.
		m_meshIndex = 0;
		MorphEventEnd();
	}
	
	public void MorphEventStart(int meshIndex){
		m_meshIndex = meshIndex;
		morphMeshes[m_meshIndex].SetActive(true);
	}
	
	public void MorphEventEnd(){
		for (int i = 0; i < morphMeshes.Length; i++) {
			morphMeshes[i].SetActive(m_meshIndex == i);
		}
	}
}
