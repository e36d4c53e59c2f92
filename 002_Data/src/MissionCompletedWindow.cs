/*
 * Menu that starts its CountDown with m_time (3 by default) each time Init runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MissionCompletedWindow : newMenuScript {


	public CountDown m_countDown;

	public float m_time = 3.0f;

	public override void Init ()
	{
		base.Init ();
		Initialize();
	}

	public override void Finish()
	{
		base.Finish();
	}

	void Initialize()
	{
		m_countDown.Initialize(m_time);
	}

}
