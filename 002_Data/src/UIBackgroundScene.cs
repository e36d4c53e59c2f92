/*
 * Shows one background scene per UIBackgroundType. A matching change event moves the shared camera
 * container onto this scene's target and activates it, and a matching disable event deactivates
 * it.
 */
using UnityEngine;

public class UIBackgroundScene : MonoBehaviour
{
    public UIBackgroundType backgroundType;
	public Transform cameraTarget;
	
    void Awake()
    {
        // Subscribing in Awake keeps the handlers live while OnStart has the object inactive, but
        // the object must be active at load for Awake to run.
        EventServer.UIBackgroundChangeEvent += HandleUIBackgroundChangeEvent;
        EventServer.UIBackgroundDisableEvent += HandleUIBackgroundDisableEvent;

        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        OnUpdate();
    }

    protected virtual void HandleUIBackgroundChangeEvent(UIBackgroundType bgType)
    {
        if (backgroundType == bgType)
        {
			CameraAnimation.Instance.cameraContainer.transform.parent = cameraTarget;
			// Zeroing the local pose puts the camera exactly on cameraTarget.
			CameraAnimation.Instance.cameraContainer.transform.localPosition = Vector3.zero;
			CameraAnimation.Instance.cameraContainer.transform.localRotation = Quaternion.identity;
            Enable(true);
        }
    }

    protected virtual void HandleUIBackgroundDisableEvent(UIBackgroundType bgType)
    {
        if (backgroundType == bgType)
        {
            Enable(false);
        }
    }

    protected virtual void OnAwake() { }
    /// <summary>
    /// Scenes start hidden until selected; an override that skips this leaves the scene visible.
    /// </summary>
    protected virtual void OnStart() { Enable(false); }
    protected virtual void OnUpdate() { }

    /// <summary>
    /// Sets the active state of the <see cref="Component.gameObject"/>.
    /// </summary>
    /// <param name="isEnabled">Is enabled.</param>
    public virtual void Enable(bool isEnabled)
    {
        gameObject.SetActive(isEnabled);
    }

    void OnDestroy()
    {
        EventServer.UIBackgroundChangeEvent -= HandleUIBackgroundChangeEvent;
        EventServer.UIBackgroundDisableEvent -= HandleUIBackgroundDisableEvent;
    }
}
