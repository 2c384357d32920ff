/*
 * Every frame, an enabled button reads TouchManager's touches and tests each tap against a box of
 * the given size centred on its own position. The first tap inside sends Command by SendMessage
 * and ends the check, so a button fires at most once a frame.
 */
using UnityEngine;

/// <summary>
/// While enabled, a tap inside its area sends Command to target, with parameter when one is set.
/// </summary>
public class ButtonController : MonoBehaviour
{
	public enum ButtonState
	{
		Enabled,
		Disabled
	}

	public ButtonState State;

	public GameObject target;
	public string Command;
	public string parameter = string.Empty;

	public tk2dTextMesh captionText;
	public Vector2 size = new Vector2( 160f, 60f );

	public string Caption
	{
		get { return captionText.text; }
		set
		{
			captionText.text = value;
			captionText.Commit();
		}
	}

	public void Enable()
	{
		State = ButtonState.Enabled;
	}

	public void Disable()
	{
		State = ButtonState.Disabled;
	}

	private void Update()
	{
		if( State == ButtonState.Disabled )
			return;

		foreach( TouchLocation touch in TouchManager.GetState() )
		{
			Vector2 offset = touch.WPosition - new Vector2( transform.position.x, transform.position.y );
			// The bounds are strict; with the default size, the box reaches 80 units either side
			// and 30 up and down.
			if( touch.Tap && Mathf.Abs( offset.x ) < size.x / 2f && Mathf.Abs( offset.y ) < size.y / 2f )
			{
				if( parameter.Length == 0 )
					target.SendMessage( Command );
				else
					target.SendMessage( Command, parameter );
				break;
			}
		}
	}
}
