using UnityEngine;

/// <summary>
/// Shows or hides the renderers and buttons below it.
/// </summary>
public class UIGroup : MonoBehaviour
{
	public bool IsVisible { get; private set; }

	public void SetVisibility( bool visible )
	{
		IsVisible = visible;

		foreach( Renderer r in GetComponentsInChildren<Renderer>( true ) )
			r.enabled = visible;

		foreach( ButtonController button in GetComponentsInChildren<ButtonController>( true ) )
			button.enabled = visible;
	}
}
