/*
 * Keeps modal views in a shown list and a scheduled list, sorted by priority, with index 0 treated
 * as the top. Update promotes the first scheduled modal whenever nothing is shown. ModalView.Hide
 * reports back through OnModalHideFinished, which can promote the next modal and fires the
 * one-shot OnEmpty callback once both lists are empty. PushModal shows a modal at once, whatever
 * its priority.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModalQueue : MonoBehaviour {

	private List<ModalView> m_modalsShown;
	private List<ModalView> m_modalsScheduled;

	public System.Action OnEmpty;
	
	public int modalsShownCount {
		get { return m_modalsShown.Count; }
	}
	
	public int modalsSheduledCount {
		get { return m_modalsScheduled.Count; }
	}

	void Awake() {
		m_modalsShown = new List<ModalView>();
		m_modalsScheduled = new List<ModalView>();
	}
		
	void Update() {
		TryToPromote();
	}
	
	/// <summary>
	/// Returns the newMenuScript subclass type of the top shown modal, or null when nothing is
	/// shown or the modal has no such component.
	/// </summary>
	public System.Type GetTopMostModalType(){
		if (m_modalsShown.Count==0) return null;
		ModalView m = m_modalsShown[0];
		newMenuScript s = m.gameObject.GetComponent<newMenuScript>();
		if (s==null) return null;
		return s.GetType();
	}

	public void RemoveAllModals() {
		// first remove all modals
		foreach(ModalView m in m_modalsScheduled) {
			m.gameObject.SetActive(false);
		}
		foreach(ModalView m in m_modalsShown) {
			m.gameObject.SetActive(false);
		}

		// then remove the modal lists
		m_modalsShown = new List<ModalView>();
		m_modalsScheduled = new List<ModalView>();
	}

	protected void SetThisModalQueue(ModalView modal) {
		modal.queue = this;
	}

	public void EnqueueModal (ModalView modal) {

		SetThisModalQueue(modal);

		// A modal is shown at once only when another modal is shown and the top one has a higher
		// priority; e.g. with the top at 5, a modal at 3 is shown and sorted ahead of it, while
		// one at 5 or 7 waits in the schedule.
		if (m_modalsShown.Count!=0 && m_modalsShown[0].priority>modal.priority) {
			m_modalsShown.Add(modal);
			m_modalsShown.Sort();
			modal.Show();		
		}
		else {			
			m_modalsScheduled.Add(modal);
			m_modalsScheduled.Sort();
		}
	}

	public void PushModal (ModalView modal) {
		
		SetThisModalQueue(modal);

		// Pushed modals go to the end of the shown list without sorting.
		m_modalsShown.Add(modal);
		modal.Show();
	}

	protected void ShowTopModal() {
		m_modalsShown[0].Show();
	}


	protected bool TryToPromote () {
		// Promotion happens only into an empty shown list, and moves one modal per call.
		if (m_modalsShown.Count!=0) return false;
		if (m_modalsScheduled.Count==0) return false;
		ModalView m = m_modalsScheduled[0];
		m_modalsShown.Add(m);
		m_modalsScheduled.Remove(m);
		ShowTopModal();
		return true;
	}

	public void OnModalHideFinished ( ModalView modal ) {
		bool onTopRemoved = true;
		if (modalsShownCount>0) { // in case we have mad some error and It doesn't exist
			// After a hide, promotion runs only when the removed modal was the top and no shown
			// modals remain.
			onTopRemoved = modal==m_modalsShown[0];
			m_modalsShown.Remove(modal);

			if (onTopRemoved && modalsShownCount==0) {
				TryToPromote();
			}
		}

		TriggerOnEmpty ();
	}

	public void TriggerOnEmpty () {
		// OnEmpty is cleared after it fires, so a callback runs at most once and ShowOnEmpty must
		// set it again.
		if (modalsSheduledCount+modalsShownCount==0) {
			if (OnEmpty!=null) {
				OnEmpty();
			}
			OnEmpty = null;
		}
	}

	public void ShowOnEmpty ( System.Action cb ) {
		// This replaces any pending callback rather than adding to it.
		OnEmpty = cb;
	}

	public ModalView GetTopModal () {
		if (m_modalsShown.Count == 0) {
			return null;
		}
		return m_modalsShown[0];
	}

}
