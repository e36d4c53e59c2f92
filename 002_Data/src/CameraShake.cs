/*
 * Jitters a transform's local position around a saved resting point, shrinking the jitter radius
 * each frame until it hits zero and the transform snaps back.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private const float m_shakeDecayFULL = 0.5f;
    private const float m_shakeIntensityFULL = 0.1f;
    public Transform shakeTransform;

    private float m_shakeDecay;
    private float m_shakeIntensity;
    private Vector3 m_originPosition;
    private Quaternion m_originRotation;
    private bool m_shaking;

    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Frames with timeScale below 1 are skipped, freezing any offset in place.
        if (!m_shaking || Time.timeScale < 1f)
            return;

        if (m_shakeIntensity > 0)
        {
            shakeTransform.localPosition = m_originPosition + Random.insideUnitSphere * m_shakeIntensity;
            // Linear fade: the defaults 0.1 and 0.5 reach zero after 0.2 seconds.
            m_shakeIntensity -= m_shakeDecay * Time.deltaTime;
        }
        else
        {
            m_shaking = false;
            shakeTransform.localPosition = m_originPosition;
        }
    }

    public void Shake(float shakeIntensity = m_shakeIntensityFULL, float shakeDecay = m_shakeDecayFULL)
    {
        if (!m_shaking)
        {
            // Captured only when idle, so retriggering mid-shake keeps the true resting position.
            m_originPosition = shakeTransform.localPosition;
        }
        m_shaking = true;
        m_shakeIntensity = shakeIntensity;
        m_shakeDecay = shakeDecay;
    }

    public void StopShake()
    {
        if (m_shaking)
            shakeTransform.localPosition = m_originPosition;
        m_shaking = false;
    }
}
