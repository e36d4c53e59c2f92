/*
 * On exit and destroy, removes this object through the inherited visibility component.
 */
using UnityEngine;

public class HitableDeathAnimalsTunnel : HitableObject
{
	public override void OnHitExitAndDestroy(GameObject other)
	{
		m_visibility.RemoveObject(false);
	}
}
