/*
 * Draws a spinning loading texture of m_size pixels, centred on screen, while isLoading is set.
 */
using UnityEngine;

public class LoadingEffect : MonoBehaviour
{
	#region Inspector Properties
	[SerializeField] float m_size = 70.0f;
	[SerializeField] Texture m_loadingTexture;
	[SerializeField] float m_rotSpeed = 300.0f;
	#endregion

	private float   m_rotAngle;
	public bool     isLoading = false;

	void Update ()
	{
		if (isLoading)
		{
	    	// The angle grows at m_rotSpeed degrees per second and is wrapped to 0..360 only when
	    	// drawn.
	    	m_rotAngle += m_rotSpeed * Time.deltaTime;
		}
	}

	void OnGUI ()
	{
		if (isLoading)
		{
			Vector2 pivot = new Vector2(Screen.width/2, Screen.height/2);
			// The rotation applies to GUI drawn after it in this OnGUI call, so the texture spins
			// around the screen centre.
			GUIUtility.RotateAroundPivot(m_rotAngle%360.0f, pivot);

			GUI.DrawTexture(new Rect((Screen.width-m_size)/2, (Screen.height - m_size)/2, m_size, m_size), m_loadingTexture);
	  	}
  	}
}
