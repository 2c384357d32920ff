using UnityEngine;

/// <summary>
/// Picks a fighter. Its arrow buttons send it "step" with "1" or "-1"; the id wraps at both ends.
/// </summary>
public class CharacterSlider : MonoBehaviour
{
	public int currentID;
	public string[] characterNames;

	private void step( object val )
	{
		currentID = ( currentID + System.Convert.ToInt32( val ) + characterNames.Length ) % characterNames.Length;
	}
}
