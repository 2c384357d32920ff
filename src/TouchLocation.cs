/*
 * Holds one touch as reported by TouchManager: screen position, movement, ID and state flags. Tap
 * is true only when the Pressed and Released flags are both set. WPosition maps the screen
 * position into world space through the first orthographic camera, falling back to the main
 * camera.
 */
using UnityEngine;

public struct TouchLocation
{
	public Vector2 Position;
	public Vector2 Delta;
	public int ID;
	internal int age;
	internal float holdTime;
	public TouchManager.TouchLocationState State;

	public bool Tap
	{
		get
		{
			// Requires both flags at once, so a touch that began and ended in the same update
			// counts as a tap.
			return ( State & ( TouchManager.TouchLocationState.Pressed | TouchManager.TouchLocationState.Released ) ) == ( TouchManager.TouchLocationState.Pressed | TouchManager.TouchLocationState.Released );
		}
	}

	public Vector2 WPosition
	{
		get
		{
			Camera camera = Camera.mainCamera;

			for( int i = 0; i < Camera.allCameras.Length; i++ )
			{
				if( Camera.allCameras[i].orthographic )
				{
					camera = Camera.allCameras[i];
					break;
				}
			}

			// The Vector2 becomes a Vector3 with z = 0; for an orthographic camera, z does not
			// change the returned x and y.
			Vector3 world = camera.ScreenToWorldPoint( Position );
			return new Vector2( world.x, world.y );
		}
	}
}
