using UnityEngine;

/// <summary>
/// A number between minimum and maximum. Its + and - buttons send it "step" with "1" or "-1"; the
/// new value goes to SetValueTarget by SetValueMessage. Where GetValueTarget and GetValueMessage
/// are set, the value is read from there each frame.
/// </summary>
public class SpinButtonController : MonoBehaviour
{
	public int currentValue = 1;
	public int minimum = 1;
	public int maximum = 5;

	public GameObject GetValueTarget;
	public string GetValueMessage;

	public GameObject SetValueTarget;
	public string SetValueMessage;

	private void Update()
	{
		if( GetValueTarget != null && !string.IsNullOrEmpty( GetValueMessage ) )
		{
			GameData.MessageArguments args = new GameData.MessageArguments();
			args.args = new object[1];
			GetValueTarget.SendMessage( GetValueMessage, args );
			currentValue = System.Convert.ToInt32( args.args[0] );
		}
	}

	private void step( object val )
	{
		currentValue = (int)Mathf.Clamp( currentValue + System.Convert.ToInt32( val ), minimum, maximum );

		SetValueTarget.SendMessage( SetValueMessage, currentValue );
	}
}
