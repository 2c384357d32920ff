/*
 * Turns one touch into a virtual stick that steers a ragdoll. Each frame it first fades both
 * sprites toward the active or idle alpha. While no touch is held, it claims the first touch that
 * lands within Radius of its position. It then follows that touch by ID, moves the stick sprite
 * and clamps the offset. The result goes to TargetRagdoll.ApplyControl every frame, and is zero
 * when idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnscreenJoypadController : MonoBehaviour
{
	public int TouchIndex;

	public RagdollController TargetRagdoll;

	public float Radius;
	public float baseAlpha = 0.2f;
	public float activeAlpha = 0.8f;
	public Vector2 Direction;

	public tk2dSprite stickSprite;
	public tk2dSprite baseSprite;

	public Transform guideArrowPrefab;
	public GuideArrow guideArrow;

	private void Start()
	{
		// -1 means no touch is held, and Update checks this to choose between seeking a touch and
		// tracking one.
		TouchIndex = -1;
		Direction = Vector2.zero;
		// Copies the ragdoll's colour into the stick; Update eases the alpha from here on.
		stickSprite.color = new Color( TargetRagdoll.BoxModelColor.r, TargetRagdoll.BoxModelColor.g, TargetRagdoll.BoxModelColor.b, TouchIndex == -1 ? 0.65f : 0.75f );
		guideArrow = ((Transform)Instantiate( guideArrowPrefab )).GetComponent<GuideArrow>();
		guideArrow.joypadController = this;
	}

	private void Update()
	{
		Color col;

		if( baseSprite )
		{
			col = baseSprite.color;
			// Moves one eighth of the remaining gap per frame, so 0.2 heading to 0.8 becomes 0.275
			// after one frame.
			col.a = Mathf.Lerp( col.a, TouchIndex != -1 ? activeAlpha : baseAlpha, 0.125f );
			baseSprite.color = col;
		}

		if( stickSprite )
		{
			col = stickSprite.color;
			col.a = Mathf.Lerp( col.a, TouchIndex != -1 ? activeAlpha : baseAlpha, 0.125f );
			stickSprite.color = col;
		}

		List<TouchLocation> touches = TouchManager.GetState();

		if( TouchIndex == -1 )
		{
			foreach( TouchLocation touch in touches )
			{
				// Compares the touch's world position with the controller's x and y only, so z
				// plays no part.
				if( Vector2.Distance( touch.WPosition, new Vector2( transform.position.x, transform.position.y ) ) < Radius )
				{
					TouchIndex = touch.ID;
					break;
				}
			}
		}
		else
		{
			bool found = false;

			foreach( TouchLocation touch in touches )
				if( touch.ID == TouchIndex )
				{
					Direction = touch.WPosition - new Vector2( transform.position.x, transform.position.y );

					// Within half the radius the knob sits under the finger. Beyond that it is
					// pinned on a local circle of Radius * 0.5 in the finger's direction.
					if( Direction.magnitude < Radius * 0.5f )
						stickSprite.transform.position = new Vector3( touch.WPosition.x, touch.WPosition.y, stickSprite.transform.position.z );
					else
						stickSprite.transform.localPosition = new Vector3( Direction.x, Direction.y, 0.0f ).normalized * Radius * 0.5f;

					found = true;
					break;
				}

			// The held touch is gone, so the stick recentres and the controller goes back to
			// seeking a new touch.
			if( !found )
			{
				Direction = Vector2.zero;
				stickSprite.transform.position = new Vector3( transform.position.x, transform.position.y, stickSprite.transform.position.z );
				TouchIndex = -1;
			}
		}

		// Caps the control vector's length at 0.66 * Radius; with Radius 2, an offset of length 3
		// becomes 1.32.
		if( Direction.magnitude > Radius * 0.66f )
			Direction = Direction.normalized * Radius * 0.66f;

		TargetRagdoll.ApplyControl( new Vector3( Direction.x, Direction.y, 0.0f ) );
	}
}
