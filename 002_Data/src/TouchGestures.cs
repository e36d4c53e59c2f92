/*
 * Turns the screen's touches (or the mouse, when nothing touches the screen) into gestures for
 * the TouchReceivers added with AddReceiver. A finger that travels minSwipeScreenTravel (a share of
 * the screen's longer side) within maxDuration seconds makes a Swipe as soon as it has travelled
 * that far; a finger lifted before travelling that far, within maxTapDuration, makes a Tap. The
 * gesture carries the start point and, for a swipe, the travel. Times are real time, so the
 * gestures work while the game is paused.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchGestures : MonoBehaviour {

	public float maxDuration = 0.6f;
	public float minSwipeScreenTravel = 0.04f;
	public float maxTapDuration = 0.6f;

	// The mouse is followed as this finger.
	private const int MOUSE_FINGER_ID = -1;

	private class TouchTrack {
		public Vector2 start;
		public float startTime;
		public bool swiped;
	}

	private List<TouchReceiver> m_receivers = new List<TouchReceiver>();
	private Dictionary<int, TouchTrack> m_tracks = new Dictionary<int, TouchTrack>();

	public void AddReceiver(TouchReceiver receiver) {
		if(!m_receivers.Contains(receiver)) {
			m_receivers.Add(receiver);
		}
	}

	void Update() {
		if(Input.touchCount > 0) {
			Touch[] touches = Input.touches;
			for(int i = 0; i < touches.Length; i++) {
				HandleTouch(touches[i].fingerId, touches[i].phase, touches[i].position);
			}
		} else {
			Vector2 mousePosition = Input.mousePosition;
			if(Input.GetMouseButtonDown(0)) {
				HandleTouch(MOUSE_FINGER_ID, TouchPhase.Began, mousePosition);
			}
			if(Input.GetMouseButton(0)) {
				HandleTouch(MOUSE_FINGER_ID, TouchPhase.Moved, mousePosition);
			}
			if(Input.GetMouseButtonUp(0)) {
				HandleTouch(MOUSE_FINGER_ID, TouchPhase.Ended, mousePosition);
			}
		}
	}

	private void HandleTouch(int fingerId, TouchPhase phase, Vector2 position) {
		TouchTrack track;
		if(phase == TouchPhase.Began || !m_tracks.TryGetValue(fingerId, out track)) {
			track = new TouchTrack();
			track.start = position;
			track.startTime = Time.unscaledTime;
			m_tracks[fingerId] = track;
		}

		if(phase == TouchPhase.Canceled) {
			m_tracks.Remove(fingerId);
			return;
		}

		Vector2 travel = position - track.start;
		float duration = Time.unscaledTime - track.startTime;
		bool isSwipe = travel.magnitude >= minSwipeScreenTravel * Mathf.Max(Screen.width, Screen.height);

		if(!track.swiped && isSwipe && duration <= maxDuration) {
			track.swiped = true;
			SendGesture(new Gesture(GestureType.Swipe, track.start, travel));
		}

		if(phase == TouchPhase.Ended) {
			if(!track.swiped && !isSwipe && duration <= maxTapDuration) {
				SendGesture(new Gesture(GestureType.Tap, track.start, Vector2.zero));
			}
			m_tracks.Remove(fingerId);
		}
	}

	private void SendGesture(Gesture gesture) {
		m_receivers.RemoveAll(receiver => receiver == null);
		TouchReceiver[] receivers = m_receivers.ToArray();
		for(int i = 0; i < receivers.Length; i++) {
			if(receivers[i] != null && receivers[i].isActiveAndEnabled) {
				receivers[i].OnGesture(gesture);
			}
		}
	}
}
