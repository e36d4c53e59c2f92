/*
 * After `delay` seconds of frame time, asks SISocialManager to connect once. It does so only if
 * the manager reports support and the device is an iPhone with AutoLoginGameCenter set or Android
 * with AutoLoginGameServices set.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;


public class SISocialAutoLogin : MonoBehaviour
{

	public bool 											AutoLoginGameCenter = true;
	public bool 											AutoLoginGameServices = true;
	public float 											delay = 1.0f; 
   
	void Start ()
	{

	}

	void Update ()
	{
		// Once delay reaches zero or below, this branch stops running, so InvokeLogin fires a
		// single time; a delay of 0 or less set beforehand skips the login.
		if (delay > 0)
		{
			delay -= Time.deltaTime;
			if (delay <= 0)
			{
                InvokeLogin();
			}
		}
	}
	
	void InvokeLogin()
	{
		if (SISocialManager.Instance.IsSupported())
		{
			if ((Application.platform == RuntimePlatform.IPhonePlayer && AutoLoginGameCenter) ||
			    (Application.platform == RuntimePlatform.Android && AutoLoginGameServices))
			{
				SISocialManager.Instance.Connect();
			}
		}
	}
}
