/*
 * Points an arrow from a ragdoll's head along the on-screen joypad's direction, growing it while
 * the stick is held and shrinking it otherwise.
 */
using UnityEngine;

public class GuideArrow : MonoBehaviour {
	
	private bool isSet=false;
	
	private Vector2 lastDirection;
	
	public OnscreenJoypadController joypadController;
	
	public float distanceFromHead = 1;
	
	void Start () {
	}
	
	void Update () {
		// The arrow takes the target ragdoll's color once, on the first frame.
		if(!isSet){
			GetComponent<Quad>().cornerColors = new Color[]{ joypadController.TargetRagdoll.BoxModelColor, joypadController.TargetRagdoll.BoxModelColor, joypadController.TargetRagdoll.BoxModelColor, joypadController.TargetRagdoll.BoxModelColor };
		}
		isSet=true;
		
		
	
		if(joypadController.Direction != Vector2.zero && !GameController.RoundHasEnded ){
			Vector2 direction = joypadController.Direction.normalized;
			
			float angle = Mathf.Atan2( direction.y,direction.x );		
		
	
			
			transform.rotation = Quaternion.Euler( 0f, 0f, angle * Mathf.Rad2Deg );
		
			
			lastDirection = direction;
			
			transform.localScale = Vector3.Lerp( transform.localScale, Vector3.one, 0.125f );
		}else{
			transform.localScale = Vector3.Lerp( transform.localScale, Vector3.zero, 0.125f );
		}

		// Placed one unit of the head's right vector behind the head, plus distanceFromHead along
		// the last direction. That direction is kept when the stick is released, so the arrow
		// shrinks in place.
		transform.position = joypadController.TargetRagdoll.head.transform.position - joypadController.TargetRagdoll.head.transform.right + new Vector3(lastDirection.x * distanceFromHead, lastDirection.y * distanceFromHead, 0f);
	}
}
