/*
 * Loads the chosen scene additively on the first Update. It then waits for a tap, or not for the
 * tutorial, before destroying itself and enabling the loaded scene's GUI camera. For matches it
 * also shows the matchup, slides the two character poses in from the sides, and shows a tip or a
 * tournament quote.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
	
	static LoadingScreen instance;
	
	/// <summary>
	/// Set once the additive load has started; Update then waits for loading to finish.
	/// </summary>
	bool sceneLoaded=false;
	
	public static string SceneToBeLoaded{get;set;}
	public static bool IsTutorial{get;set;}

	public Transform[] characterPoses;
	
	public tk2dTextMesh loadingText;
	
	public string[] loadingScreenTips;
	public tk2dTextMesh screenTip;
	
	public Transform centerAnchor;
	
	public string[] characterNames;
	
	private Camera levelGuiCamera;
	
	private Transform p0;
	private Transform p1;
	
	/// <summary>
	/// Frames to wait before loading; Start sets 0, so loading begins on the first Update.
	/// </summary>
	private int skipper;
	
	private bool slideDone;
	
	void Start () {
		instance = this;
	
		sceneLoaded = false;
	
		AdManager.ShowAd();

		if(!IsTutorial){
			EveryplayManager.StartRec();
			
			// Slot 1's character is named first, matching the left-hand pose p1.
			loadingText.text = "LOADING..\n" + characterNames[GameController.Players[1]].ToUpper() + " vs " + characterNames[GameController.Players[0]].ToUpper();
			
			loadingText.Commit();
			
			
			p0 = (Transform)Instantiate ( characterPoses[ GameController.Players[0] ]);
			p1 = (Transform)Instantiate ( characterPoses[ GameController.Players[1] ] );
			
			p0.parent = centerAnchor;
			p1.parent = centerAnchor;
			
			// Poses start 700 units off each side. slideCharacters brings p0 to 300 and mirrors
			// p1, with p0 flipped to face the other way.
			p0.localPosition = new Vector3( 700f, -140, -240);
			p1.localPosition = new Vector3( -700f, -140, -240);
			
			p0.localScale = new Vector3(-1f, 1f, 1f);
			p1.localScale = new Vector3(1f, 1f, 1f);
			
			
			EventDataController.eventDataController.sendEvents();
			EventDataController.eventDataController.sendSavedEvents();
			
			if( !TournamentButton.TournamentActive ){
				// A "^" in a tip becomes a line break. An empty tournament quote falls back to a
				// random tip.
				screenTip.text = loadingScreenTips[ Random.Range(0, loadingScreenTips.Length)].Replace('^','\n');
			}else{
				screenTip.text = TournamentButton.LoadingQuote;
				if( screenTip.text.Length == 0 ){
					screenTip.text = loadingScreenTips[ Random.Range(0, loadingScreenTips.Length)].Replace('^','\n');
				}
			}
				
			screenTip.Commit();
		}else{
			loadingText.text = "LOADING..";
			loadingText.Commit();
		}
		
		skipper = 0;
		
	}

		
	void Update () {
		if(!sceneLoaded){
			if(skipper > 0){
				skipper--;
				return;
			}
			sceneLoaded = true;	
			try{
				Application.LoadLevelAdditive( SceneToBeLoaded );
			}catch{
				tk2dTextMesh errorReport = GetComponentInChildren<tk2dTextMesh>();
				errorReport.text = "LOADING..\n" +"An error has been occurred.";
					
				errorReport.Commit();
				// The error stays shown: no level came in, so there is no GUI camera to look for.
				enabled = false;
			}	
		}else if(!Application.isLoadingLevel){
			
			// The loaded scene's GUI camera is found by tag once and switched off, so the loading
			// screen stays in front until Hide.
			if(levelGuiCamera == null){
				levelGuiCamera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
				levelGuiCamera.enabled = false;
			}
			
			if(!IsTutorial){
				loadingText.text = "TAP TO CONTINUE\n" + characterNames[GameController.Players[1]].ToUpper() + " vs " + characterNames[GameController.Players[0]].ToUpper();
			
				if( TouchManager.TapCount > 0 ){
					Hide();
				}
			
				loadingText.Commit();
			}else{
				Hide();
			}

		}
		
		slideCharacters();
		
	}
	
	/// <summary>
	/// Re-enables the GUI camera found in Update, so it may run only after that lookup. IsTutorial
	/// is cleared so the next load shows a match screen again.
	/// </summary>
	public void Hide(){
		AdManager.HideAd();
		levelGuiCamera.enabled = true;
		Destroy( gameObject );
		ResolutionOverride.UpdateGUICameraResolutions();
		IsTutorial=false;
	}
	
	void slideCharacters(){
		
		if( p0 != null ){
			Vector3 position = p0.localPosition;
			
			// Each frame p0 closes an eighth of the gap to 300, e.g. 700 goes to 650.
			position.x = Mathf.Lerp( position.x, 300, 0.125f );
			
			p0.localPosition = position;
			
			position.x = -position.x;
			p1.localPosition = position;
			
			// Here position is p1's, about -300 once done, so this test compares against
			// the opposite side.
			if( Mathf.Abs (position.x - 300) < 2f )
				slideDone = true;
			
		}
	}
	
}
