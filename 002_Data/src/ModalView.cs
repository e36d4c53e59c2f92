/*
 * Base class for modal screens, ordered by priority through CompareTo. Hide deactivates the
 * object, runs a one-shot OnHide callback and then tells the owning queue, so the queue can
 * promote the next modal.
 */
using UnityEngine;

public class ModalView : MonoBehaviour, System.IComparable {

	public int priority {
		get { return m_priority; }
		set { m_priority = value; }
	}

	public ModalQueue queue {
		get { return m_queue; }
		set { m_queue = value; }
	}

	public int CompareTo(System.Object obj){
		// The order is ascending, so lower priority values sort first and become the top of the
		// queue.
		return m_priority.CompareTo( ((ModalView)obj).priority );
	}

	public virtual void Show () {}

	public virtual void Hide() {
		gameObject.SetActive(false);

		if (OnHide != null) {
			OnHide();
			// The callback is cleared after running, so each one set by ExecuteOnHide fires once.
			OnHide = null;
		}

		if (queue != null) {
			queue.OnModalHideFinished(this);
		}
	}

	public void ExecuteOnHide ( System.Action cb ) {
		OnHide = cb;
	}

	protected int m_priority;
	protected ModalQueue m_queue;

	System.Action OnHide;

}
