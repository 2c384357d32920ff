/*
 * Level selection for quick matches. The round spinner starts from GameController.RoundCount and
 * writes back through setRounds. start records the match in PlayerStats, then loads the selected
 * arena through the loading screen.
 */
using UnityEngine;

public class QuickMatchLevelSelection : MonoBehaviour
{
	public SpinButtonController roundCountSpin;

	public LevelSelectionSlider levelSelector;

	private void Start()
	{
		roundCountSpin.currentValue = GameController.RoundCount;
	}

	private void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
			back();
	}

	private void back()
	{
		Application.LoadLevel( "quickMatchCharacterSelection" );
	}

	private void start()
	{
		GameController.ResetMatch();
		// Credits player slot 0's character, then counts the match as played.
		PlayerStats.AddCharacterPlay();
		PlayerStats.AddPlayedMatch();

		GameController.Arena = levelSelector.levelNames[levelSelector.currentID];

		LoadingScreen.SceneToBeLoaded = GameController.Arena;

		Application.LoadLevel( "loadingScreen" );
	}

	private void getRounds( GameData.MessageArguments args )
	{
		args.args = new object[1];
		args.args[0] = GameController.RoundCount ;
	}

	private void setRounds( object val )
	{
		GameController.RoundCount = System.Convert.ToInt32( val );
	}
}
