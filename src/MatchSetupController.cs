/*
 * Sets up a match from two toggles. Update copies them into GameController.EnableAI each frame and
 * enables Start only when a toggle is on and both chosen characters are unlocked. StartGame stores
 * the inverted values and loads the arena.
 */
using UnityEngine;

public class MatchSetupController : MonoBehaviour {
	
	public ButtonController StartButton;
	
	public ToggleSwitchController[] aiToggles;
	
	float joinButtonBlink;
	
	void Start () {
		
		for(int i=0; i < 2; i++){
			GameController.EnableAI[i] = true;
		}
		
		// Both slots were just set to AI, so this count is 0 here and the button starts disabled
		// until Update runs.
		int humanPlayers = 0;
		for( int i = 0 ; i < 2; i++){
			if(!GameController.EnableAI[i])
				humanPlayers++;
		}
			
		if(humanPlayers == 0){
			StartButton.Disable();
		}else{
			if( PlayerData.IsCharacterUnlocked(GameController.Players[0]) && PlayerData.IsCharacterUnlocked(GameController.Players[1]) )
				StartButton.Enable();
			else
				StartButton.Disable();
		}
		
	}
	
	void Update () {
		
		joinButtonBlink = Mathf.Sin(Time.timeSinceLevelLoad * 4);
		
		bool enableStart = false;
		
		for( int i = 0 ; i < 2 ; i++ ){
			GameController.EnableAI[i] = aiToggles[i].ToggleValue;
			
			if(GameController.EnableAI[i]){
				enableStart = true;
			}

			
		}
		
		if(!PlayerData.IsCharacterUnlocked(GameController.Players[0]) || !PlayerData.IsCharacterUnlocked(GameController.Players[1]) ){
			enableStart = false;
		}
		
		if(!enableStart){
			StartButton.Disable();
		}else{
			StartButton.Enable();
			
		}

		if( Input.GetKey( KeyCode.Escape ) ){
			Application.LoadLevel("splashScreen");
		}
		
	}
	
	public void StartGame () {
		bool hasHumanPlayer=false;
		
		for(int i=0; i < 2; i++){
			if( aiToggles[i].ToggleValue ){
				hasHumanPlayer=true;
			}
			
			// A toggle that is on counts as a human player and leaves that slot's EnableAI false;
			// nothing loads unless at least one toggle is on.
			GameController.EnableAI[i] = !aiToggles[i].ToggleValue;
		}
			
		if(hasHumanPlayer){
			LoadingScreen.SceneToBeLoaded = GameController.Arena;
			Application.LoadLevel("loadingScreen");

			// The reset runs within this call, before the loading screen's scene starts.
			GameController.ResetMatch();
		}
	}
	
	public void SetReady(object param){
		int id = System.Convert.ToInt32( param );
		
		// Flips the slot's flag, but Update overwrites it from the toggle on the next frame.
		GameController.EnableAI[id] = !GameController.EnableAI[id];
	}
	
	
	public void ReturnToMain(){
		Application.LoadLevel("mainMenu");
	}
	
	public void openURL( object url ) {
		
		Application.OpenURL( System.Convert.ToString(url) );
	}
}
