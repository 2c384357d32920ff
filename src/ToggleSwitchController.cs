using UnityEngine;

/// <summary>
/// A switch: its button sends it "toggle" when tapped, which flips ToggleValue.
/// </summary>
public class ToggleSwitchController : MonoBehaviour
{
	public bool ToggleValue;

	private void toggle()
	{
		ToggleValue = !ToggleValue;
	}
}
