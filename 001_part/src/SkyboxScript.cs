/*
 * Each frame, sets this object's rotation to match the main camera's rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class SkyboxScript : MonoBehaviour
{
    public SkyboxScript() {}

    public virtual void Start() {}

    public virtual void Update()
    {
        // Needs a camera tagged MainCamera; otherwise Camera.main is null and this throws.
        transform.rotation = Camera.main.transform.rotation;
    }

    public virtual void Main() {}
}
