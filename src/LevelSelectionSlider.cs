using UnityEngine;

/// <summary>
/// Picks an arena scene. Its arrow buttons send it "step" with "1" or "-1"; the id wraps at both ends.
/// </summary>
public class LevelSelectionSlider : MonoBehaviour
{
	public int currentID;
	public string[] levelNames;

	private void step( object val )
	{
		currentID = ( currentID + System.Convert.ToInt32( val ) + levelNames.Length ) % levelNames.Length;
	}
}
