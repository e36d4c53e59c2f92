/*
 * Animates one smoke puff from birth to removal. Init parents the puff under this container,
 * pushes it out along Z and turns it about Y. It then runs a sequence: pop in, start Inflate,
 * drive progress from 0 to 1 over 20 s, then Cleanup. Inflate's 15 s and Deflate's 5 s scale
 * tweens fill the same 20 s, while Update turns progress into a rising, bending path.
 */
using DG.Tweening;
using UnityEngine;

public class SmokePuff : MonoBehaviour
{
	public static bool rotationFlag;

	private GameObject m_puffObject;
	private float m_degrees;
	
	public float progress { get; set; }

	public void Init(GameObject puffObject)
	{
		m_puffObject = puffObject;

		// The static flag flips on every puff, so successive puffs alternate between turning -90
		// and +90 degrees.
		rotationFlag = ! rotationFlag;
		var cR = rotationFlag ? -1 : 1;

		m_degrees = 90f * cR;

		puffObject.transform.parent = transform;

		var b = puffObject.GetComponent<Collider>().bounds;
		puffObject.transform.localPosition = Vector3.forward * b.extents.z;
		
		// The integer Range excludes 7, so the puff lands in one of six directions, 60 to 360
		// degrees about the world origin.
		var ranAngle = Random.Range(1, 7);
		puffObject.transform.RotateAround(Vector3.zero, Vector3.up, 60f * ranAngle);

		var seq = DOTween.Sequence();
		seq.Append (transform.DOMove(Vector3.up, 1).SetEase(Ease.OutBack).From());
		seq.Join (transform.DOScale(Vector3.zero, 1).SetEase(Ease.OutBack).From());
		seq.AppendCallback(Inflate);
		seq.Append (DOTween.To(() => progress, x=> progress = x, 1, 20).SetEase(Ease.OutSine));
		seq.AppendCallback(Cleanup);
		seq.Play();
	}

	void Inflate()
	{
		var t = 15;
		var x = Random.Range(1f, 3f);
		var y = Random.Range(1f, 2f);
		var z = Random.Range(1f, 3f);
		var r = new Vector3(x, y, z);

		transform.DOScale(r, t).SetEase(Ease.OutSine).OnComplete(Deflate);		
	}

	void Deflate()
	{
		var t = 5;

		var sc = new Vector3(0.1f, 0.1f, 0.1f);
		transform.DOScale(sc, t).SetEase(Ease.InSine);
		m_puffObject.transform.DOLocalMove (Vector3.zero, t).SetEase(Ease.InSine);
	}

	void Update()
	{
		var v = 15f * progress;
		// The horizontal drift grows with the square of height: at progress 1, v is 15 and h is
		// 5.25 squared, about 27.56.
		var h = Mathf.Pow(v * 0.35f, 2);

		transform.position = Vector3.right * h + Vector3.up * v;
		transform.rotation = Quaternion.AngleAxis(m_degrees * progress, Vector3.up) * Quaternion.AngleAxis(m_degrees * progress, new Vector3(h, v, 0));
	}

	void Cleanup()
	{
		// Tweens on the container and the puff are killed before the destroy; the puff is a child,
		// so it goes with the container.
		DOTween.Kill (this);
		DOTween.Kill (transform);
		DOTween.Kill (m_puffObject.transform);
		
		Destroy(gameObject);
	}
}
