using UnityEngine;

/// <summary>
/// Flies toward target and is destroyed on arrival.
/// </summary>
public class MoveTo : MonoBehaviour
{
	public Transform target;
	public float arrivalDistance = 4f;

	private void Update()
	{
		transform.position = Vector3.Lerp( transform.position, target.position, 0.125f );

		if( Vector3.Distance( transform.position, target.position ) < arrivalDistance )
			Destroy( gameObject );
	}
}
