using UnityEngine;

/// <summary>
/// A quad drawn with one colour per corner.
/// </summary>
public class Quad : MonoBehaviour
{
	public Color[] cornerColors = new Color[] { Color.white, Color.white, Color.white, Color.white };
}
