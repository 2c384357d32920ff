using UnityEngine;

/// <summary>
/// A bar scaled along x to currentValue / maxValue.
/// </summary>
public class ProgressBarController : MonoBehaviour
{
	public float currentValue;
	public float maxValue = 1f;

	private void Update()
	{
		Vector3 scale = transform.localScale;
		scale.x = currentValue / maxValue;
		transform.localScale = scale;
	}
}
