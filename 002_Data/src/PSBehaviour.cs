/*
 * Base class that gives behaviours a lazily found DebugLogging logger, plus assertions that exist
 * only in the editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Diagnostics;

// Behavior's base class. Provides convenient access and control over debug logging
public class PSBehaviour : MonoBehaviour {
	private DebugLogging m_logger;

	protected DebugLogging Logger {
		// On first read the getter searches this GameObject and caches the result; it stays null
		// when no logger is found.
		get {
			if(null == m_logger) {
				TryGetDebugLogging();
			}
			return m_logger;
		}
		set {
			m_logger = value;
		}
	}

	protected void Log(string message) {
		if(null != Logger) {
			Logger.Print(message);
		}
	}

	/// <summary>
	/// Calls are compiled out outside the editor; in the editor a false condition logs and then
	/// throws.
	/// </summary>
	[Conditional("UNITY_EDITOR")]
	protected void Assert(bool condition, string message = "") {
		if(!condition) {
			string assertMsg = "Assert: " + message;
			Log(assertMsg);
			throw new Exception(assertMsg);
		}
	}

	private void TryGetDebugLogging() {
		m_logger = gameObject.GetComponent<DebugLogging>();
		PSBehaviour[] behaviors = gameObject.GetComponents<PSBehaviour>();
		// Reads siblings' cached fields directly rather than their property, stopping at the first
		// non-null logger, so no sibling starts its own search.
		for(int i = 0; null == m_logger && i < behaviors.Length; ++i) {
			m_logger = behaviors[i].m_logger;
		}
	}
}
