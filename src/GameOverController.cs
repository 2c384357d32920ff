/*
 * Runs the end-of-match screen. Show is called statically once Start has set the instance; it
 * fills the captions through setCaption and picks what the continue button does. Update then
 * counts rounds won, knockouts, super-fast finishes and any tournament result into a running XP
 * total, one step every 0.4 s. After that it drains the total into the player's XP one point per
 * frame, spawning a star for each point. The continue, rematch and exit handlers first flush
 * whatever is left through addRestOfTheXP, and a match with no AI slot shows the score line but
 * awards no XP.
 */
using UnityEngine;

public class GameOverController : MonoBehaviour {
	
	/// <summary>
	/// Set in Start; the static Show and SetVictoryNames reach the screen through it, so this
	/// object's Start must have run before either is called.
	/// </summary>
	static GameOverController instance;
	
	UIGroup uiGroup;
	
	public ButtonController fbButton;
	public ButtonController twitterButton;
	
	public ButtonController continueButton;
	public ButtonController rematchButton;
	
	public ProgressBarController xpGainedBar;
	public ProgressBarController playerRankProgressBar;
	
	public tk2dTextMesh mainCaption;
	public tk2dTextMesh winPointsCaption;
	public tk2dTextMesh coinsCaption;
	public tk2dTextMesh xpGainedCaption;
	
	public Transform xpStarPrefab;
	public Transform xpStarTarget;
	
	public Transform tournamentPopupPrefab;
	
	public ButtonController everyplayShareButton;
	
	/// <summary>
	/// Filled by SetVictoryNames and read only by the share messages in tweet and facebook.
	/// </summary>
	private string winnerName=string.Empty;
	private string loserName=string.Empty;
	
	/// <summary>
	/// roundsWon, knockOuts and superFast are overwritten in setCaption from the GameController
	/// arrays at winnerID, so inspector values matter only until then.
	/// </summary>
	public int roundsWon;
	private int roundsWonCounted;
	
	public int knockOuts;
	private int knockoutsCounted;
	
	public int superFast;
	private int superFastCounted;
	
	/// <summary>
	/// Turned on by the first Show; it stops setCaption from running twice and lets Update start
	/// counting.
	/// </summary>
	bool xpAdded;
	/// <summary>
	/// Seconds since the last counting step; each of the four steps resets it, but draining does
	/// not, so the 0.6 s and 2 s tests measure from the last step.
	/// </summary>
	float xpAddTimer;
	
	bool levelUpHappened;
	
	/// <summary>
	/// True only when a player slot is AI; otherwise counting still builds the caption but no XP is
	/// added and no stars spawn.
	/// </summary>
	bool allowXP;
	
	int totalXPGained;
	
	/// <summary>
	/// One flag per counting step, in order: rounds won, knockouts, super-fast finishes, tournament
	/// result. Update runs them one at a time, and addRestOfTheXP runs any that are left.
	/// </summary>
	bool[] countedStuff;
	
	/// <summary>
	/// Start sets this so that the first Update hides the group once more before the flag is
	/// cleared.
	/// </summary>
	bool hide;
	
	/// <summary>
	/// Taken from DateTime.Now rather than Unity's Time, so the XP timer keeps running even when
	/// Time.timeScale is 0.
	/// </summary>
	System.DateTime lastUpdateTime;
	
	
	/// <summary>
	/// Leaves the Facebook button hidden and the Twitter button shown and enabled. The win caption,
	/// coins caption and the rank bar's grandparent object start switched off; setCaption turns the
	/// caption back on, and the rank bar only for a match with AI.
	/// </summary>
	void Start () {
		fbButton.State = ButtonController.ButtonState.Disabled;
		twitterButton.State = ButtonController.ButtonState.Disabled;
		
		fbButton.gameObject.SetActiveRecursively( false );
		twitterButton.gameObject.SetActiveRecursively( true );
		
		fbButton.State = ButtonController.ButtonState.Disabled;
		twitterButton.State = ButtonController.ButtonState.Enabled;
		
		instance = this;
		
		uiGroup = GetComponent<UIGroup>();
		
		uiGroup.SetVisibility( false );
		hide = true;
		
		xpAdded = false;
		
		winPointsCaption.text = string.Empty;
		winPointsCaption.Commit();
		
		winPointsCaption.gameObject.active = false;
		
		playerRankProgressBar.transform.parent.parent.gameObject.SetActiveRecursively( false );
		
		coinsCaption.gameObject.active = false;
		
		
		superFastCounted = 0;
		knockoutsCounted = 0;
		
		countedStuff = new bool[4];
		
		fbButton.Caption = string.Empty;
		twitterButton.Caption = string.Empty;
	
	}
	
	void Update () {
		// Checked every frame, so the share button stays disabled and invisible while Everyplay is
		// off.
		if( !EveryplayManager.IsEnabled){
			everyplayShareButton.State = ButtonController.ButtonState.Disabled;
			
			foreach( Renderer r in everyplayShareButton.GetComponentsInChildren<Renderer>()){
				r.enabled = false;
			}
		}
		
		// The whole time since the last frame feeds the timer. A frame gap of 1.2 s adds 1.2.
		System.TimeSpan diff = System.DateTime.Now - lastUpdateTime;
		
		if(hide){
				uiGroup.SetVisibility( false );
		}
		
		hide = false;
		
		// Nothing below runs until Show has called setCaption.
		if( xpAdded ){
			
			// Both bars close a quarter of the remaining gap each frame, e.g. 0 toward 6 shows
			// 1.5, then 2.625. The XP bar's target is totalXPGained, so the bar falls again while
			// the total drains.
			xpGainedBar.currentValue = Mathf.Lerp( xpGainedBar.currentValue, totalXPGained, 0.25f );
			
			playerRankProgressBar.currentValue = Mathf.Lerp( playerRankProgressBar.currentValue, PlayerData.CurrentProgress, 0.25f );
		
			xpAddTimer += (float)diff.TotalSeconds;
			// Once all four steps are done, every frame after 0.6 s moves one point out of
			// totalXPGained. The timer is not reset here, so a total of 6 drains in 6 frames.
			if( countedStuff[0] && countedStuff[1] && countedStuff[2] && countedStuff[3] ){
				if( xpAddTimer >= 0.6f ){
					if( totalXPGained > 0 ){
						
						// In a match without AI the point is still removed, just without XP or a
						// star.
						if( allowXP){
							// A true result only marks the level-up; the popup waits for the
							// branch below, which runs once the total is spent.
							if( PlayerData.AddXP( 1 ) ){
								if(!levelUpHappened)
									levelUpHappened = true;
							}
							
							((Transform)Object.Instantiate( instance.xpStarPrefab, instance.xpGainedBar.transform.position + new Vector3(Random.Range(-96, 96), Random.Range(-96, 96), 0f), Quaternion.identity )).GetComponent<MoveTo>().target = instance.xpStarTarget;
							
						}
						totalXPGained--;
					}else{
						// Runs only once 2 s have passed since the last counting step. The flag is
						// cleared so the popup is shown once.
						if(xpAddTimer >= 2f && levelUpHappened){
							levelUpHappened = false;
							PlayerData.ShowLevelUp();
						}
					}
				}
			}else{
				// setCaption starts the timer at 1, so the first step runs on the first frame
				// after Show; each step resets the timer, spacing the rest 0.4 s apart.
				if( xpAddTimer >= 0.4f ){
					if( countedStuff[0] == false){
						countedStuff[0] = true;
						
						roundsWonCounted = roundsWon;
						totalXPGained += roundsWon;
						
						if( allowXP ){
							// With XP the caption opens with the round count, e.g. "3 ROUNDS WON".
							// Without XP it opens with the score line, slot 1 first: name1 score1
							// - score0 name0.
							winPointsCaption.text = roundsWonCounted + " ROUNDS WON";
							winPointsCaption.Commit();

						}else{
							winPointsCaption.text = GameController.RagDolls[1].CharacterName + " " + GameController.Scores[1] + " - " + GameController.Scores[0] + " " + GameController.RagDolls[0].CharacterName;
							winPointsCaption.Commit();
						}	
						xpAddTimer = 0f;
					}						
					else if( countedStuff[1] == false){
						countedStuff[1] = true;
					
						totalXPGained += knockOuts;
						knockoutsCounted = knockOuts;
						// Later steps append lines to the caption started by the first step.
						winPointsCaption.text += "\n+" + knockoutsCounted + "x KNOCKOUTS";
						winPointsCaption.Commit();
						
						xpAddTimer = 0f;
					}
					else if( countedStuff[2] == false ){
						countedStuff[2] = true;
						
						superFastCounted = superFast;						
						totalXPGained += superFast;
						
						winPointsCaption.text += "\n+" + (superFastCounted) + "x SUPERFAST FINISH";
						winPointsCaption.Commit();
						
						xpAddTimer = 0f;
					}
					else if( countedStuff[3] == false ){
						Debug.Log("counting tournament bonus..");
						countedStuff[3] = true;
												
						// The bonus needs both flags. A failed tournament adds a line but no XP,
						// and any other case adds nothing.
						if( TournamentButton.TournamentSuccesful && TournamentButton.TournamentActive ){
							totalXPGained += TournamentButton.XPReward;
							winPointsCaption.text += "\n+" + TournamentButton.XPReward + " FOR THE TOURNAMENT";
							winPointsCaption.Commit();
						}else{
							if( TournamentButton.TournamentFailed ){
								winPointsCaption.text += "\nTOURNAMENT FAILED!";
								winPointsCaption.Commit();
							}
						}
						
						xpAddTimer = 0f;
					}

				}
				
			}
			
			

			if( allowXP ){
				xpGainedCaption.text = totalXPGained.ToString();
			}else{
				xpGainedCaption.text = string.Empty;
			}
			
			xpGainedCaption.Commit();
			
			 
			
		}
		
		lastUpdateTime = System.DateTime.Now;
	}
	
	/// <summary>
	/// May be called more than once: setCaption works only the first time, but the button's caption
	/// and command are set again on each call.
	/// </summary>
	public static void Show(){
		EveryplayManager.StopRec();
		instance.setCaption();
		if( !instance.uiGroup.IsVisible ){
			instance.uiGroup.SetVisibility( true );
		}
	
		
		// The command names one of this class's handlers: reMatch after the match, retryTournament
		// for a failed tournament, and continueGame between rounds.
		if( GameController.MatchHasEnded ){
			instance.continueButton.Command = "reMatch";
			if(TournamentButton.TournamentActive)
			{
				if(TournamentButton.TournamentFailed){
					instance.continueButton.Caption = "RETRY";
					instance.continueButton.Command = "retryTournament";
				}else
					instance.continueButton.Caption = "CONTINUE";
			}else{
				instance.continueButton.Caption = "REMATCH";
			}
		}else{
			instance.continueButton.Caption = "CONTINUE";
			instance.continueButton.Command = "continueGame";
		}
		
		
		
	
	}
	
	/// <summary>
	/// The first AI slot found decides the side. Both the caption name and winnerID come from the
	/// other slot, so the rounds, knockouts and fast finishes read below are that slot's, whether
	/// it won or lost. Without an AI slot, the actual winner's slot is used.
	/// </summary>
	void setCaption(){
		if( xpAdded == false ){
			
			xpAdded = true;
			
			bool fightVsCPU = false;
			string defeatedOpponentName = string.Empty;
			int winnerID = 0;
			
			for( int i=0 ; i < 2 ; i++){
				if( GameController.EnableAI[i] ){
					fightVsCPU = true;
					defeatedOpponentName = GameController.RagDolls[ i == 0 ? 1 : 0 ].CharacterName;
					winnerID = (i == 0 ? 1 : 0);
					break;
				}
			}
			
			

			if(fightVsCPU){
				allowXP = true;
				// If the winner is the AI slot, the other slot's character lost; otherwise it won
				// and a match win is recorded.
				if( GameController.EnableAI[GameController.Winner.playerID] ){
					mainCaption.text = defeatedOpponentName + " has been defeated!";					
				}else{
					mainCaption.text = defeatedOpponentName + " is victorious!";
					
					PlayerStats.AddMatchWin();
					
					if( TournamentButton.TournamentSuccesful ){
						
					}
					
				}
			}else{
				mainCaption.text = GameController.Winner.CharacterName + " is victorious!";
				winnerID = GameController.Winner.playerID;
			}
			
			mainCaption.Commit();
			
			
			
			winPointsCaption.gameObject.active = true;
			
			roundsWon = GameController.Scores[winnerID];
			roundsWonCounted = 0;
			
			winPointsCaption.text = string.Empty;
			winPointsCaption.Commit();
			
			xpGainedCaption.text = "0";
			xpGainedCaption.Commit();
			
			
			knockOuts = GameController.Knockouts[ winnerID ];
			
			superFast = GameController.FastFinishes[ winnerID ];
			
			if( fightVsCPU ){
				instance.playerRankProgressBar.transform.parent.parent.gameObject.SetActiveRecursively( true );
				
				// The bar's range is three points per round, e.g. 3 rounds gives 9.
				xpGainedBar.maxValue = (GameController.RoundCount*3);
				xpGainedBar.currentValue = 0f;
			}else{
				xpGainedCaption.gameObject.SetActiveRecursively( false );
				xpGainedBar.gameObject.SetActiveRecursively( false );
			}
			
			// Starts at 1 s, already past the 0.4 s step interval, so counting begins on the next
			// Update.
			xpAddTimer = 1f;
		}
	}
	
	
	
	
	/// <summary>
	/// Runs any counting steps that have not run yet, then awards all remaining XP at once with one
	/// star per point, when XP is allowed. The total is zeroed so later Update frames award nothing more.
	/// </summary>
	void addRestOfTheXP(){
		// These are the same four steps Update runs, with the same caption text, done back to back
		// without waiting on the timer.
		if( countedStuff[0] == false ){
			countedStuff[0] = true;
			
			roundsWonCounted = roundsWon;
			totalXPGained += roundsWon;
						
			if( allowXP ){
				winPointsCaption.text = roundsWonCounted + " ROUNDS WON";
				winPointsCaption.Commit();
				
			}else{
				winPointsCaption.text = GameController.RagDolls[1].CharacterName + " " + GameController.Scores[1] + " - " + GameController.Scores[0] + " " + GameController.RagDolls[0].CharacterName;
				winPointsCaption.Commit();
			}
		}

		if( countedStuff[1] == false){
			countedStuff[1] = true;
			
			totalXPGained += knockOuts;
			knockoutsCounted = knockOuts;
			winPointsCaption.text += "\n+" + knockoutsCounted + "x KNOCKOUTS";
			winPointsCaption.Commit();
			
		}
		if( countedStuff[2] == false ){
			countedStuff[2] = true;
						
			superFastCounted = superFast;						
			totalXPGained += superFast;
						
			winPointsCaption.text += "\n+" + (superFastCounted) + "x SUPERFAST FINISH";
			winPointsCaption.Commit();
			
		}
		if( countedStuff[3] == false ){
			countedStuff[3] = true;
												
			if( TournamentButton.TournamentSuccesful && TournamentButton.TournamentActive ){
				totalXPGained += TournamentButton.XPReward;
				winPointsCaption.text += "\n+" + TournamentButton.XPReward + " FOR THE TOURNAMENT";
				winPointsCaption.Commit();
			}else{
				if( TournamentButton.TournamentFailed ){
					winPointsCaption.text += "\nTOURNAMENT FAILED!";
					winPointsCaption.Commit();
				}
			}
		}
		
		
		
		// AddXP returns true when a level is gained. The popup is then shown by Update. Without XP
		// (a two-player match) nothing is awarded and no stars appear.
		if( allowXP ){
			bool levelUpsuccess = PlayerData.AddXP( totalXPGained);					
			if(levelUpsuccess){
				levelUpHappened = true;
			}
			
			// All stars spawn in one frame, e.g. 6 points left gives 6 stars, each at a random
			// offset within 96 units of the XP bar.
			for(int i=0; i < totalXPGained; i++){
				((Transform)Object.Instantiate( instance.xpStarPrefab, instance.xpGainedBar.transform.position + new Vector3(Random.Range(-96, 96), Random.Range(-96, 96), 0f), Quaternion.identity )).GetComponent<MoveTo>().target = instance.xpStarTarget;
			}
		}
		
		totalXPGained = 0;
	}
	
	/// <summary>
	/// Any XP still being counted is awarded before play resumes, and the time scale is set back to
	/// 1 for the next round.
	/// </summary>
	void continueGame(){
		if( totalXPGained > 0){
			addRestOfTheXP();
		}
		
		
	
		GameController.ContinueGame();
		Time.timeScale = 1f;
	}
	
	/// <summary>
	/// In a tournament, the phase update decides what happens next; this method leaves for the
	/// tournament menu only when that update returns false and the tournament has ended. Outside a
	/// tournament, the same arena is reloaded through the loading screen, and the match is reset
	/// and counted within this same call.
	/// </summary>
	void reMatch() {
		if( totalXPGained > 0){
			addRestOfTheXP();
		}
		
		RatingManager.DoEvent();
		
		if( TournamentButton.TournamentActive ){
			
			bool tournamentContinue = TournamentButton.UpdateTournamentPhase();
			
			if( !tournamentContinue ){
				if(TournamentButton.TournamentHasEnded){
					exitToTournamentMenu();
				}
			}
			
		}else{	
			LoadingScreen.SceneToBeLoaded = GameController.Arena;
			Application.LoadLevel("loadingScreen");
		
			GameController.ResetMatch();
			PlayerStats.AddPlayedMatch();
		}
	}
	
	
	void exitToMenu() {
		if( totalXPGained > 0){
			addRestOfTheXP();
		}

		RatingManager.DoEvent();
		Application.LoadLevel("mainMenu");
	}
	
	
	/// <summary>
	/// When XP is left, this call only awards it and stays on this screen. The tournament is marked
	/// inactive and its menu loaded only on a call made with nothing left.
	/// </summary>
	void exitToTournamentMenu(){
		if( totalXPGained > 0)
			addRestOfTheXP();
		else{
			TournamentButton.TournamentActive = false;
			
			Application.LoadLevel("tournamentMenu");
		}
	}
	
	void retryTournament(){
		TournamentButton.RetryTournament();
	}
	
	/// <summary>
	/// Nothing is shared until the match has ended; a won tournament gets its own message.
	/// </summary>
	void tweet() {
		if( GameController.MatchHasEnded ){
			string URLstring=null;
			if( TournamentButton.TournamentSuccesful ){
				TwitterManager.Tweet( "I just won the " + TournamentButton.TournamentName + " in #RivalRumble @GalreRia", URLstring );
			}else{
				TwitterManager.Tweet( winnerName + " dictated " + loserName + " in #RivalRumble @GalreRia", URLstring );
			}
		}
	}
	
	/// <summary>
	/// Needs Start to have run; it stores the names used by the share messages.
	/// </summary>
	public static void SetVictoryNames(string winner, string loser){
		instance.winnerName = winner;
		instance.loserName = loser;
	}
	
	void facebook() {
		if( GameController.MatchHasEnded){
			if( TournamentButton.TournamentSuccesful ){
				FacebookManager.Post( "I just won the " + TournamentButton.TournamentName + " in Rival Rumble!" );
			}else{
				FacebookManager.Post( winnerName + " dictated " + loserName + " in Rival Rumble!" );
			}	
		}
	}

	void showEveryplayClient () {
		EveryplayManager.ShowLastRec();
	}
}
