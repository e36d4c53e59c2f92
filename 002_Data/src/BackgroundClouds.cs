/*
 * Streams a pool of cloud transforms toward the viewer inside a box that LateUpdate keeps 10 units
 * ahead of a target, at height cloudMaxY. Awake captures the box bounds and subscribes to game
 * events. Eagle and spirit-jump events tween cloudMaxY and switch the layer, landing restores the
 * layer, and drop-in events call WarmUp. WarmUp returns every cloud to the pool and seeds twelve
 * at staggered depths. When a cloud's tween finishes, it hides the cloud, returns it to the pool
 * and spawns the next one, so the stream keeps itself going.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class BackgroundClouds : MonoBehaviour
{
    [HideInInspector]
    public Transform targetTransform;

    Transform m_transform;

    public Transform[] clouds;
    int m_cloudIndex = 0;

    Bounds m_bounds;

    bool m_inSkySegment = false;

    /// <summary>
    /// Idle clouds: CreateCloud takes from the front, and finished clouds are appended at the back.
    /// </summary>
    List<Transform> m_availablClouds;

    /// <summary>
    /// Signs are flipped on each spawn to mirror x positions and to alternate between the two cloud
    /// variants.
    /// </summary>
    int m_xSign = 1;
    int m_ySign = 1;

    [Range( 0, 50 )]
    public float cloudMaxY = 15;

    [Range(0.001f, 2f)]
    public float cloudUpLerpRate = 1;

    [Range(0.001f, 2f)]
    public float cloudDownLerpRate = 0.01f;

    void Awake()
    {
        m_transform = transform;
        // Bounds must be captured before any WarmUp, since all spawn ranges read them.
        ResizeColliderForScreen();

        m_availablClouds = new List<Transform>();
        foreach (Transform cloud in clouds)
        {
            m_availablClouds.Add(cloud);
        }

        EventServer.EagleEvent += HandleEagleEvent;
        EventServer.LandEvent += HandleGroundedEvent;

        EventServer.DropInEvent += HandleDropInEvent;
        EventServer.EagleDropInEvent += HandleDropInEvent;

        EventServer.SpiritJumpEvent += HandleSpiritJumpEvent;
        EventServer.StartupCompleteEvent += HandleStartupComplete;

    }

    void HandleStartupComplete ()
    {
        targetTransform = CameraAnimation.Instance.transform;
    }

    void HandleDropInEvent(bool activate)
    {
        if(activate)
            WarmUp();
    }

    void ResizeColliderForScreen()
    {
        BoxCollider collider = GetComponent<BoxCollider>();
        // Copies the collider's world-space bounds; the widening below changes only this copy, so
        // the spawn x range is four times wider in landscape.
        m_bounds = collider.bounds;
        if (Screen.width > Screen.height)
        {
            Vector3 size = m_bounds.size;
            size.x = size.x * 4;
            m_bounds.size = size;
        }
    }

    /// <summary>
    /// Unsubscribes from the static events so they don't keep calling a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        EventServer.EagleEvent -= HandleEagleEvent;
        EventServer.LandEvent -= HandleGroundedEvent;

        EventServer.DropInEvent -= HandleDropInEvent;
        EventServer.EagleDropInEvent -= HandleDropInEvent;

        EventServer.SpiritJumpEvent -= HandleSpiritJumpEvent;
        EventServer.StartupCompleteEvent -= HandleStartupComplete;
    }

    void Start()
    {

    }

    void HandleEagleEvent(bool activate)
    {
        if (activate)
        {
            m_inSkySegment = activate;
            ChangeLayer(gameObject, LayerMask.NameToLayer("Player"));


            // Raises the box to 28 over 5 s during the eagle segment; leaving it eases back to 15
            // after a 0.5 s delay.
            DOTween.To(() => cloudMaxY, x => cloudMaxY = x, 28f, 5f).SetEase(Ease.OutSine);
        }
        else
        {
            DOTween.To(() => cloudMaxY, x => cloudMaxY = x, 15f, 5f).SetEase(Ease.OutSine).SetDelay(0.5f);
        }
    }

    void HandleGroundedEvent(bool activate)
    {
        // Restores the Cloud layer only on the first landing after an eagle segment.
        if (activate && m_inSkySegment)
        {
            m_inSkySegment = false;
            ChangeLayer(gameObject, LayerMask.NameToLayer("Cloud"));
        }
    }

    void HandleSpiritJumpEvent( StateGiftToSpirit.SpiritJumpPhase phase )
    {
        if (phase == StateGiftToSpirit.SpiritJumpPhase.GOING_UP)
        {
            DOTween.To( () => cloudMaxY, x => cloudMaxY = x, 150f, 5f ).SetEase(Ease.OutSine);
        }else if( phase == StateGiftToSpirit.SpiritJumpPhase.DROPPING_BACK_IN )
        {
            DOTween.To( () => cloudMaxY, x => cloudMaxY = x, 15f, 10f ).SetEase(Ease.OutSine);
        }
    }

    /// <summary>
    /// Recurses through the whole hierarchy so every descendant gets the layer.
    /// </summary>
    void ChangeLayer(GameObject gObj, int layer)
    {
        gObj.layer = layer;
        int count = gObj.transform.childCount;
        for (int i = 0; i < count; ++i)
        {
            GameObject child = gObj.transform.GetChild(i).gameObject;
            child.layer = layer;
            ChangeLayer(child, layer);
        }
    }

    public void WarmUp()
    {
        //cloud warming up
        Reset();
        // With a bounds depth of 100 the start is 25, the span 75 and the step 6.25, so clouds sit
        // at z = 25, 31.25, … 93.75.
        int cloudCount = 12;
        float colliderCenterZ = m_bounds.size.z * 0.25f;
        float colliderHalfZ = m_bounds.size.z - colliderCenterZ;
        float partialZ = colliderHalfZ / cloudCount;

        for (int i = 0; i < cloudCount; ++i)
        {
            float position = colliderCenterZ + partialZ * (float)i;
            CreateCloud(position);
        }
    }

    void IncrementCloudIndex()
    {
        m_cloudIndex++;
        if (m_cloudIndex >= clouds.Length)
            m_cloudIndex = 0;
    }

    void CreateCloud( float positionZ = 0f )
    {
        // With the pool empty no cloud spawns, so the chain of replacements started by that
        // finished cloud ends.
        if (m_availablClouds.Count == 0)
            return;

        Transform cloudTransform = m_availablClouds[0];
        m_availablClouds.RemoveAt(0);

        cloudTransform.gameObject.SetActive(true);
        
        float xPos = UnityEngine.Random.Range(0f, m_bounds.max.x);
        // The x sign flips when the index is a multiple of 3; n % 1 is always 0, so the y sign
        // flips on every call and the variants alternate.
        m_xSign *= m_cloudIndex % 3 == 0 ? -1 : 1;
        m_ySign *= m_cloudIndex % 1 == 0 ? -1 : 1;

        float xOffset = xPos * m_xSign;
        float yOffset = 0f;

        // Zero means a regular spawn at the far end of the box; WarmUp passes nonzero depths.
        float zOffset = (positionZ == 0) ? m_bounds.size.z : positionZ;

        float duration = 30f;
        if( positionZ != 0 )
        {
            // Shortens the trip for nearer starts: a depth of 50 out of 100 gives 15 s instead of
            // 30.
            float offset = positionZ / m_bounds.size.z;
            duration *= offset;
        }

        Vector3 scale = Vector3.one;
        // A positive y sign gives a half-size cloud at a random height in the upper half, moving
        // three times slower; otherwise a large cloud sits at the centre height.
        if ( m_ySign > 0 )
        {            
            scale = Vector3.one * 2f;
            duration *= 3;
            yOffset = UnityEngine.Random.Range(m_bounds.center.y, m_bounds.max.y);
        }
        else
        {            
            scale = Vector3.one * 4f;
            yOffset = m_bounds.center.y;
        }

        Vector3 position = new Vector3(xOffset, yOffset, zOffset);
        Vector3 endPosition = position;
        endPosition.z = -10;
        cloudTransform.localPosition = position;
        cloudTransform.localScale = scale;


        // SetTarget lets Reset find and kill this tween by its transform.
        DOTween.To(() => cloudTransform.localPosition, x => cloudTransform.localPosition = x, endPosition, duration).SetEase(Ease.Linear).SetTarget(cloudTransform).OnComplete( () => { 
        
            cloudTransform.gameObject.SetActive(false);
            m_availablClouds.Add(cloudTransform);
            CreateCloud();
            
        });

        // Advanced after the signs are computed, and it wraps at the cloud count.
        IncrementCloudIndex();
    }

    void LateUpdate()
    {
        // The target stays null until startup completes, so the box doesn't move before then.
        if (targetTransform == null)
            return;

        Vector3 pos = targetTransform.position;
        pos.y = cloudMaxY;
        pos.z += 10f;
        m_transform.position = pos;
    }

    private void Reset()
    {
        m_availablClouds.Clear();
        foreach (Transform cloud in clouds)
        {
            if (DOTween.IsTweening(cloud))
                DOTween.Kill(cloud, false);
            cloud.localPosition = Vector3.zero;
            cloud.localScale = Vector3.one;
            cloud.gameObject.SetActive(false);

            m_availablClouds.Add(cloud);
        }
    }
}
