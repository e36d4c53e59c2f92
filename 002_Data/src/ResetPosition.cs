/*
 * Returns this object to its parent's origin with identity local rotation. The transform is cached
 * in Awake, so ResetTransform must not run before Awake.
 */
using UnityEngine;

public class ResetPosition : PSBehaviour
{
    private Transform m_transform;

    void Awake()
    {
        m_transform = transform;
    }

    public void ResetTransform()
    {
        m_transform.localPosition = Vector3.zero;
        m_transform.localRotation = Quaternion.identity;
    }
}
