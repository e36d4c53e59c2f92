// Stand-in for Unity's Canvas, CanvasGroup and RectTransform, written for this game's headless build.
// Nothing is drawn or laid out: they hold their state, and a RectTransform works out its rect from its size,
// anchors and pivot and from its parent's rect, as Unity's layout does.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		[SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		RectTransform parentRect { get { return parent as RectTransform; } }

		// the size grows with the parent's between the anchors; the rect is in local space around the pivot
		public Rect rect
		{
			get
			{
				Vector2 size = m_SizeDelta;
				if (parentRect != null)
				{
					Rect p = parentRect.rect;
					size.x += p.width * (m_AnchorMax.x - m_AnchorMin.x);
					size.y += p.height * (m_AnchorMax.y - m_AnchorMin.y);
				}
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		// the pivot's position from the anchors' reference point in the parent's rect
		Vector2 anchorReference
		{
			get
			{
				if (parentRect == null)
					return Vector2.zero;
				Rect p = parentRect.rect;
				return new Vector2(p.x + p.width * Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
					p.y + p.height * Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
			}
		}
		public Vector2 anchoredPosition
		{
			get { Vector3 p = localPosition; Vector2 r = anchorReference; return new Vector2(p.x - r.x, p.y - r.y); }
			set { Vector2 r = anchorReference; localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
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
