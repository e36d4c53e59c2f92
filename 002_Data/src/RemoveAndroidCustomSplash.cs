/*
 * On Start, gets the Android activity through a static Java call and asks it to hide its custom
 * splash.
 */
using UnityEngine;

public class RemoveAndroidCustomSplash : MonoBehaviour 
{
	void Start()
	{
		RemoveCustomSplash();
	}
	
	private void RemoveCustomSplash()
	{
		using( AndroidJavaClass jc = new AndroidJavaClass( "com.ElbeLia.Skate.AndroidSkateActivity" ) )
		{
			using( AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>( "GetAndroidSkateActivity" ) )
			{
				jo.Call("hideCustomSplash");			
			}
		}
	}
}
