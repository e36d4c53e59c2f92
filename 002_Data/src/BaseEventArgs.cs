using System;

/// <summary>
/// What a FacebookHelper request answers with; the result itself is the event's sender.
/// </summary>
public class BaseEventArgs : EventArgs
{
	public bool IsAllOk;

	public BaseEventArgs(bool isAllOk)
	{
		IsAllOk = isAllOk;
	}
}
