/*
 * Handles the title menu's buttons; each one loads a scene, and Escape quits.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	
	void Start () {
		ResolutionOverride.UpdateGUICameraResolutions();
	}
	
	void Update () {
		if( Input.GetKey(KeyCode.Escape) ){
			Application.Quit();
		}
	}
	
	void Settings () {
		Application.LoadLevel("settingsMenu");
	}
	
	void MainMenu () {
		
		AdManager.ShowAd();
		
		// GetInt gives 0 for a key that was never stored, so the tutorial runs the first time
		// unless it is skipped.
		int tutorialFinished = 1;
		try{
			tutorialFinished = PlayerPrefs.GetInt("tutorialFinished");
		
		}catch{
			tutorialFinished = 0;
		}
			
		if( tutorialFinished == 0 && !PlayerData.SkipTutorial){
			LoadingScreen.IsTutorial = true;
			Application.LoadLevel("loadingScreen");
			// Set after LoadLevel, which takes effect only after this call returns, so the loading
			// screen still reads this value.
			LoadingScreen.SceneToBeLoaded = "tutorial";
		}else{
			Application.LoadLevel("mainMenu");
		}
	}
	
	void MatchSetup () {
		Application.LoadLevel("matchSetup");
		
		AdManager.HideAd();
	}
	
	void ExitGame () {
		Application.Quit();
	}
}
