/*
 * Tests drive the quick-match menus, the loading screen and the saved player progress through the
 * scene helpers, with no player present. Each test boots the game with Scenes.Boot and moves time
 * forward only by Engine.Step, so a test's checks run between steps. Buttons are pressed either
 * directly or by the command they carry, and the results are read from the static state of
 * GameController, PlayerData, StoreManager and LoadingScreen.
 */
using UnityEngine;
using Xunit;

public class QuickMatchTests
{
	static QuickMatchCharacterScreen characterScreen()
	{
		Scenes.Boot();
		Application.LoadLevel( "quickMatchCharacterSelection" );
		// Two steps run after the load request before the screen is looked up.
		Engine.Step();
		Engine.Step();
		return Scenes.Find<QuickMatchCharacterScreen>();
	}

	/// <summary>
	/// Taps only the first button whose command matches. If none matches nothing happens, so a
	/// missing button shows up only as a later failed assertion.
	/// </summary>
	static void tapCommand( string command )
	{
		foreach( ButtonController button in Object.FindObjectsOfType( typeof( ButtonController ) ) )
			if( button.Command == command )
			{
				Scenes.Tap( button );
				return;
			}
	}

	[Fact]
	public void CharacterScreenGoesOnOnlyWithUnlockedFightersAndSendsPurchasesToTheStore()
	{
		QuickMatchCharacterScreen screen = characterScreen();
		ButtonController nextFighter = screen.player1Character.GetComponentInChildren<ButtonController>();
		// Three taps on player 1's next-fighter button land on Sumo, which is still locked. That
		// leaves the continue button disabled, so tapping it must keep the same level loaded.
		for( int i = 0; i < 3; i++ )
			Scenes.Tap( nextFighter );
		Assert.Equal( "Sumo", screen.p1Name.text );
		Assert.Equal( ButtonController.ButtonState.Disabled, screen.continueButton.State );
		Scenes.Tap( screen.continueButton );
		Assert.Equal( "quickMatchCharacterSelection", Application.loadedLevelName );

		// A purchase only records the requested product; Sumo stays locked until a purchase
		// succeeds.
		tapCommand( "purchaseCharacter" );
		Assert.Equal( "com.cyrorex.dictator.characterbundle.basicbundle", StoreManager.RequestedPurchase );
		Assert.False( PlayerData.IsCharacterUnlocked( (int)CharacterNames.Sumo ) );

		// Seven taps in all bring player 1 back to fighter 0, as the Players check expects. One
		// tap on the round spin gives four rounds.
		for( int i = 0; i < 4; i++ )
			Scenes.Tap( nextFighter );
		Scenes.Tap( screen.roundCountSpin );
		Scenes.Tap( screen.continueButton );
		Assert.Equal( "loadingScreen", Application.loadedLevelName );
		Assert.Equal( new[] { 0, 1 }, GameController.Players );
		// Only player 2 is AI-controlled.
		Assert.Equal( new[] { false, true }, GameController.EnableAI );
		Assert.Equal( 4, GameController.RoundCount );
		Assert.Contains( LoadingScreen.SceneToBeLoaded, Scenes.Arenas );
	}

	[Fact]
	public void LevelSelectionStartsTheArenaChosenThere()
	{
		characterScreen();
		// Registers a builder so that loading the level-selection scene creates a minimal screen.
		// Its slider and its round spin each get one button that steps by -1, and one button sends
		// start.
		Engine.Scenes["quickMatchLevelSelection"] = () =>
		{
			Scenes.Camera();
			QuickMatchLevelSelection selection = new GameObject( "LevelSelection" ).AddComponent<QuickMatchLevelSelection>();
			selection.levelSelector = Scenes.Node<LevelSelectionSlider>( "levels", selection.transform, 0f, 200f );
			selection.levelSelector.levelNames = Scenes.Arenas;
			Scenes.Button( selection.levelSelector.transform, 0f, 0f, selection.levelSelector.gameObject, "step", "-1" );
			selection.roundCountSpin = Scenes.Node<SpinButtonController>( "rounds", selection.transform );
			selection.roundCountSpin.SetValueTarget = selection.gameObject;
			selection.roundCountSpin.SetValueMessage = "setRounds";
			Scenes.Button( selection.roundCountSpin.transform, 0f, 0f, selection.roundCountSpin.gameObject, "step", "-1" );
			Scenes.Button( selection.transform, 0f, -300f, selection.gameObject, "start" );
		};
		tapCommand( "showLevelSelection" );
		Assert.Equal( "quickMatchLevelSelection", Application.loadedLevelName );
		Engine.Step();

		// One step back on the slider picks harbour, and one step down on the spin gives two
		// rounds.
		Scenes.Tap( Scenes.Find<LevelSelectionSlider>() );
		Scenes.Tap( Scenes.Find<SpinButtonController>() );
		tapCommand( "start" );
		Assert.Equal( "loadingScreen", Application.loadedLevelName );
		Assert.Equal( "harbour", LoadingScreen.SceneToBeLoaded );
		Assert.Equal( 2, GameController.RoundCount );
		// Starting from level selection also counts as one played match.
		Assert.Equal( 1, PlayerStats.GetPlayedMatches() );
	}

	[Fact]
	public void LoadingScreenShowsTheFightAddsTheArenaAndWaitsForATap()
	{
		Scenes.Boot();
		Engine.Step();
		GameController.Players = new[] { 1, 0 };
		LoadingScreen.SceneToBeLoaded = "dojo";
		Application.LoadLevel( "loadingScreen" );
		Engine.Step();
		Engine.Step();
		LoadingScreen screen = Scenes.Find<LoadingScreen>();
		Assert.Equal( "LOADING..\nBOXER vs WRESTLER", screen.loadingText.text );
		Assert.Equal( "Aim for the head.\nThen aim again.", screen.screenTip.text );
		// The third step adds the arena and the GameController. The GUI camera is then off and the
		// text asks for a tap.
		Engine.Step();
		Assert.NotNull( Scenes.Find<GameController>() );
		Assert.False( GameObject.FindGameObjectWithTag( "GUICamera" ).GetComponent<Camera>().enabled );
		Assert.Equal( "TAP TO CONTINUE\nBOXER vs WRESTLER", screen.loadingText.text );

		Scenes.Tap( Vector2.zero );
		// Unity reports a destroyed object as equal to null, so this shows that the tap removed
		// the loading screen.
		Assert.True( screen == null );
		Assert.True( GameObject.FindGameObjectWithTag( "GUICamera" ).GetComponent<Camera>().enabled );

		// An unknown scene name leaves the loading screen showing its error text.
		LoadingScreen.SceneToBeLoaded = "nowhere";
		Application.LoadLevel( "loadingScreen" );
		Engine.Step();
		Engine.Step();
		Assert.Equal( "LOADING..\nAn error has been occurred.", Scenes.Find<LoadingScreen>().loadingText.text );
	}

	[Fact]
	public void PlayerProgressRanksUpSavesAndUnlocksPurchasedBundles()
	{
		Scenes.Boot();
		Engine.Step();
		Assert.Equal( "Rookie", PlayerData.RankName );
		// With 4 XP the result is false and progress is 40 %, so Rookie needs 10 XP. The next 6 XP
		// reach it, and the true result marks the rank-up.
		Assert.False( PlayerData.AddXP( 4 ) );
		Assert.Equal( 40, PlayerData.CurrentProgressPercent );
		Assert.True( PlayerData.AddXP( 6 ) );
		Assert.Equal( "Brawler", PlayerData.RankName );
		Engine.Step();
		Assert.Equal( 25, PlayerData.NextLevelXP );

		StoreManager.RaisePurchaseSuccess( new StoreKitTransaction { productIdentifier = "com.cyrorex.dictator.characterbundle.basicbundle" } );
		// Rank and unlocked list are cleared in memory, so LoadStats can only bring back rank 1
		// and the bundle's fighters from what was saved.
		PlayerData.Rank = 0;
		PlayerData.UnlockedCharacters.Clear();
		PlayerData.LoadStats();
		Assert.Equal( 1, PlayerData.Rank );
		Assert.Equal( new[] { 0, 1, 3, 4 }, PlayerData.UnlockedCharacters );
	}

	[Fact]
	public void DebugPresetStartsAFreshSaveWithEveryFighter()
	{
		Scenes.Boot();
		// A saved timestamp and rank 3 exist before the first step, yet the Debug preset still
		// starts at rank 0 with every fighter unlocked.
		PlayerPrefs.SetString( "timestamp", System.DateTime.UtcNow.ToString() );
		PlayerPrefs.SetInt( "rank", 3 );
		Scenes.Permanent.GetComponent<PlayerData>().dataPreset = PlayerData.PlayerDataPreset.Debug;
		Engine.Step();
		Assert.Equal( 0, PlayerData.Rank );
		Assert.True( PlayerData.IsCharacterUnlocked( (int)CharacterNames.Pirate ) );
		Assert.True( PlayerData.SkipTutorial );
	}
}
