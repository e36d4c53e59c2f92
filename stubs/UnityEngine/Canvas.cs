// Stand-in for Unity's Canvas, CanvasGroup and RectTransform, written for this game's headless build.
// Nothing is drawn or laid out: they hold their state, and a RectTransform works out its rect from its size
// around its centred pivot.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		// anchors and pivot stay at the centre (nothing here sets them): the rect is the size around the pivot
		public Rect rect { get { return new Rect(-0.5f * m_SizeDelta.x, -0.5f * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); } }

		// from the parent's centre, where the anchors are
		public Vector2 anchoredPosition
		{
			get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		[SerializeField] Camera m_Camera;

		public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }

		// no layout runs here, so there is nothing to bring up to date
		public static void ForceUpdateCanvases() { }
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;

		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
	}
}
