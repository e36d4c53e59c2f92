/*
 * Clones a spark image m_totalSparks times under this object and plays a burst in which each spark
 * drifts, fades in, holds, fades out and spins, with random timings. It can optionally destroy
 * itself after the longest animation and then run a callback. Initialize must run before Sparkle
 * or Reset, because both index m_sparks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class SparksUI : MonoBehaviour
{
	public Image m_spark;
	public int m_totalSparks;
	public Vector2 m_area = new Vector2(200, 200);
	public Vector2 m_scaleRange = new Vector2(50, 80);
	
	private List<Image> m_sparks;
	private Transform m_transform;
	private Sequence m_fadeSeq;
	private TweenCallback m_callback;
	
	void Awake()
	{
		m_transform = GetComponent<Transform>();
	}
	
	void Start()
	{
		Initialize();
	}
	
	public void Initialize()
	{
		m_sparks = new List<Image>();
		
		for (int i = 0; i < m_totalSparks; i++)
		{
			Image spark = GameObject.Instantiate(m_spark) as Image;
			Transform sparkTrf = spark.GetComponent<Transform>();
			sparkTrf.SetParent(m_transform);
			m_sparks.Add(spark);
			// Each spark gets a uniform scale between m_scaleRange.x and y, for example 50 to 80.
			spark.transform.localScale = Random.Range(m_scaleRange.x, m_scaleRange.y) * Vector3.one;
		}
		
		Reset();
	}
	
	public void Sparkle(bool destroyOnFinish = false, TweenCallback callback = null)
	{
		Reset();
		m_callback = callback;
		// Moving this object to the last sibling draws it above its UI siblings.
		transform.SetAsLastSibling();
		
		float maxDuration = 0.0f;
		
		for (int i = 0; i < m_totalSparks; i++)
		{
			Image spark = m_sparks[i];
			spark.transform.DOBlendableLocalMoveBy(50 * new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0), 1.0f);
			
			// The field is overwritten on each pass, so it only holds the last spark's sequence
			// afterwards.
			m_fadeSeq = DOTween.Sequence();
			m_fadeSeq.Append(spark.DOFade(1, Random.Range(0.2f, 0.3f)));
			m_fadeSeq.AppendInterval(Random.Range(0.5f, 1.0f));
			m_fadeSeq.Append(spark.DOFade(0, Random.Range(0.2f, 0.3f)));
			m_fadeSeq.Play();
			
			Tween tween = spark.transform.DOLocalRotate(Random.Range(-500f, 500f) * Vector3.forward, Random.Range(2f, 3f), RotateMode.FastBeyond360);
			
			// A fade lasts at most 0.3 + 1.0 + 0.3 = 1.6 s, while a spin lasts 2–3 s, so the spin
			// sets maxDuration, for example 2.7.
			maxDuration = Mathf.Max(new float[]{maxDuration, tween.Duration(true), m_fadeSeq.Duration()});
		}
		
		if (destroyOnFinish)
		{
			DOVirtual.DelayedCall(maxDuration, FinishSparkle);
		}
	}
	
	private void FinishSparkle()
	{
		GameObject.Destroy(gameObject);
		
		if (m_callback != null)
		{
			m_callback();
		}
	}
	
	public void Reset()
	{
		for (int i = 0; i < m_totalSparks; i++)
		{
			Image spark = m_sparks[i];
			spark.DOKill();
			spark.color = new Color(1, 1, 1, 0);
			// Sparks are scattered around the centre within half the area on each axis, so ±100
			// for a 200 × 200 area.
			spark.transform.localPosition = 0.5f * new Vector3(m_area.x * Random.Range(-1f, 1f), m_area.y * Random.Range(-1f, 1f), 0);
		}
	}
}
