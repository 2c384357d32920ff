/*
 * Shows GameController.TimeLeft as minutes and zero-padded seconds each frame, e.g. 125.7 becomes
 * 2:05.
 */
using UnityEngine;

public class GameTimerController : MonoBehaviour {
	
	tk2dTextMesh text;
	
	int minutes;
	int seconds;
	
	void Start () {
		text = GetComponent<tk2dTextMesh>();
	}
	
	void Update () {
		minutes = (int)(GameController.TimeLeft / 60);
		seconds = (int)(GameController.TimeLeft % 60);
		
		text.text = minutes + ":" + ( seconds < 10 ? "0" : string.Empty) + seconds;
		
		text.Commit();
	}
}
