/*
 * Scrolls the credits upward and wraps them from endHeight back to startHeight. Vertical touch
 * drags push the velocity, which eases back toward scrollSpeed by one eighth per frame.
 */
using UnityEngine;

public class ScrollingCredits : MonoBehaviour
{
	public float startHeight = -100.0f;
	public float endHeight = 800.0f;

	public float scrollSpeed = 1.0f;
	private float velocity;

	private void Start()
	{

	}

	private void Update()
	{
		transform.localPosition += Vector3.up * Time.deltaTime * velocity;
		velocity = Mathf.Lerp( velocity, scrollSpeed, 0.125f );

		if( transform.localPosition.y > endHeight )
		{
			Vector3 pos = transform.localPosition;
			pos.y = startHeight;
			transform.localPosition = pos;
		}

		foreach( TouchLocation touch in TouchManager.GetState() )
		{
			velocity += touch.Delta.y * Time.deltaTime;
		}
	}
}
