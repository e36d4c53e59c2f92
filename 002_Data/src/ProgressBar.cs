using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour {

public Sprite[] m_fullBar;              // Different sprite at different levels
public Image m_progressBar;             // Visual - The visual image of the progress bar

/*
*  Updates the progress bar
*
*/
public void UpgradeBar(int level)
{
          m_progressBar.overrideSprite = m_fullBar[level];
}
	
}
