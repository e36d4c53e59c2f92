/*
 * Resets itself and then every listed child part, so each is reactivated.
 */
using UnityEngine;

public class VisibilityParent : Visibility {

	public VisibilityChild[] m_children;

	public override void Reset()
	{
		base.Reset();

		foreach(VisibilityChild child in m_children)
		{
			child.Reset();
		}
	}
}
