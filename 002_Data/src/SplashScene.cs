/*
 * Loads "mainScene" once; Start and every Update call the same method, which a flag guards.
 */
using UnityEngine;

public class SplashScene : MonoBehaviour
{
	private bool m_isLoading = false;
	
	void Start()
    {
        LoadMainScene();
    }
	
	void Update()
	{
		LoadMainScene();
	}

    protected void SelectQuality()
    {
    }

    protected void LoadMainScene()
    {
        if (m_isLoading == true)
        {
            return;
        }

        m_isLoading = true;

        Application.LoadLevel("mainScene");
    }
}
