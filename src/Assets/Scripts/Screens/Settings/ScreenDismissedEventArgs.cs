/*
 * Holds the dismissed screen item and an untyped context object as plain settable properties for
 * handlers of ScreenDismissed events.
 */
using UnityEngine;
using System;

public class ScreenDismissedEventArgs : EventArgs
{
	private object _context;
	private ScreenItem _screenItem;

	public ScreenDismissedEventArgs () {
	}
		
	public ScreenItem ScreenItem
	{
		get {
			return _screenItem;
		}
		set {
			_screenItem = value;
		}
	}

	public object Context
	{
		get {
			return _context;
		}
		set {
			_context = value;
		}
	}
}
