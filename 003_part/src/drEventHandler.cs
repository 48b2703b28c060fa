/*
 * Base for event receivers: Event does nothing unless a subclass overrides it, and AddHandler or
 * RemoveHandler registers or unregisters this object with fenneLix.Instance.
 */
using System.Threading;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine;
using Timer = System.Timers.Timer;

public class drEventHandler
{
	public enum eEventType
	{
		Log,
	}
	
	public virtual void Event(eEventType eventType, drEvent eventInfo) {}
	
	/// <summary>
	/// Both calls need fenneLix.Instance to exist.
	/// </summary>
	public void AddHandler()
	{
		fenneLix.Instance.AddEventHandler(this);
	}
	
	public void RemoveHandler()
	{
		fenneLix.Instance.RemoveEventHandler(this);
	}
}
