/*
 * Pooled objects expose cached component references filled by CacheReferences, and restore their
 * own state through Reset.
 */
using UnityEngine;

public interface IPooledObject
{
	Rigidbody cachedRigidbody { get; }

	GameObject cachedGameObject { get; }

	Transform cachedTransform { get; }

	BoxCollider cachedBoxCollider { get; }

	GameObject cachedShadow { get; }

	Visibility visibility { get; }

	HitableObject hitableObject { get; }

	void CacheReferences();

	void Reset();
}
