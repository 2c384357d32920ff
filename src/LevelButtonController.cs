/*
 * Attaches empty Start and Update methods; it holds no state and does nothing.
 */
using UnityEngine;

public class LevelButtonController : MonoBehaviour {
	
	

	void Start () {
	}
	
	void Update () {
	}
}
