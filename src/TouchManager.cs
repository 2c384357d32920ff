using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This frame's touches, built once a frame from Input.touches. A touch is Pressed on its first
/// frame and Released on its last; a release within tapTime of the press is Pressed too, a tap.
/// </summary>
public class TouchManager
{
	[System.Flags]
	public enum TouchLocationState
	{
		None = 0,
		Pressed = 1,
		Released = 2
	}

	public static float tapTime = 0.3f;

	static List<TouchLocation> touches = new List<TouchLocation>();
	static Dictionary<int, TouchLocation> held = new Dictionary<int, TouchLocation>();
	static int lastFrame = -1;

	public static int TapCount
	{
		get
		{
			int taps = 0;
			foreach( TouchLocation touch in GetState() )
				if( touch.Tap )
					taps++;
			return taps;
		}
	}

	public static List<TouchLocation> GetState()
	{
		if( lastFrame == Time.frameCount )
			return touches;
		lastFrame = Time.frameCount;

		touches = new List<TouchLocation>();
		var stillHeld = new Dictionary<int, TouchLocation>();
		foreach( Touch touch in Input.touches )
		{
			TouchLocation location;
			if( held.TryGetValue( touch.fingerId, out location ) )
			{
				location.age++;
				location.holdTime += Time.deltaTime;
				location.State = TouchLocationState.None;
			}
			else
			{
				location = new TouchLocation();
				location.ID = touch.fingerId;
				location.State = TouchLocationState.Pressed;
			}
			location.Position = touch.position;
			location.Delta = touch.deltaPosition;

			if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled )
				location.State |= TouchLocationState.Released | ( location.holdTime < tapTime ? TouchLocationState.Pressed : TouchLocationState.None );
			else
				stillHeld[touch.fingerId] = location;

			touches.Add( location );
		}
		held = stillHeld;
		return touches;
	}

	/// <summary>Forgets the current touches, so a tap that left one screen does nothing on the next.</summary>
	public static void Flush()
	{
		touches = new List<TouchLocation>();
		held.Clear();
		lastFrame = Time.frameCount;
	}
}
