/*
 * Restores normal time and shows an ad. Escape returns to the splash screen, and GUI camera
 * resolutions are updated once, on the first frame.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	bool _updated=false;
	
	void Start () {
		Time.timeScale = 1f;
		
		AdManager.ShowAd();
	}
	
	void Update () {
		if( Input.GetKeyDown(KeyCode.Escape) ){
			Application.LoadLevel("splashScreen");
		}
		
		if(!_updated){
			_updated=true;
			
			ResolutionOverride.UpdateGUICameraResolutions();
		}
	}
	
	void openURL(object addr){
		Application.OpenURL((string)addr);
	}
}
