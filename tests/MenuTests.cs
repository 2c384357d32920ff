/*
 * Exercises the menu screens, settings, stats and helper components one at a time. Each test calls
 * Scenes.Boot, builds only the objects the screen needs with new GameObject and AddComponent, and
 * wires their fields by hand. It then calls Engine.Step so their Awake and Start run before
 * anything is checked. Settings are changed and read by SendMessage to Scenes.Permanent, and scene
 * changes are seen through Application.loadedLevelName.
 */
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class MenuTests
{
	/// <summary>
	/// Sends the message with a one-slot array; the receiving Get method writes its answer into
	/// args[0], which the caller reads.
	/// </summary>
	static GameData.MessageArguments ask( string message )
	{
		var args = new GameData.MessageArguments { args = new object[1] };
		Scenes.Permanent.SendMessage( message, args );
		return args;
	}

	[Fact]
	public void SettingsStartAsDefaultsAreSavedAndReadBack()
	{
		Scenes.Boot();
		Engine.Step();
		Assert.True( GameData.GoreEnabled );
		Assert.Equal( 0.5f, GameData.EffectsVolume );

		// The volume goes in as the string "0.25" and comes back as the float 0.25f. SetGore, sent
		// with no argument, turns gore from on to off.
		Scenes.Permanent.SendMessage( "SetVolume", "0.25" );
		Scenes.Permanent.SendMessage( "SetGore" );
		Scenes.Permanent.SendMessage( "SetMatchRoundCount", "5" );
		Assert.Equal( false, ask( "GetGore" ).args[0] );
		Assert.Equal( 0.25f, ask( "GetVolume" ).args[0] );
		Assert.Equal( 5, ask( "GetMatchRoundCount" ).args[0] );

		Scenes.Permanent.SendMessage( "SaveSettings" );
		Engine.Step();
		Assert.Equal( "mainMenu", Application.loadedLevelName );

		// Gore is switched back on before a new GameData starts, so the off value that follows can
		// only come from the saved settings.
		GameData.GoreEnabled = true;
		new GameObject().AddComponent<GameData>();
		Engine.Step();
		Assert.False( GameData.GoreEnabled );
		Assert.Equal( 0.25f, GameData.EffectsVolume );
	}

	/// <summary>
	/// The first Step starts the MenuController before the command is sent to it by name, and the
	/// second runs a frame before the level name is read.
	/// </summary>
	static string splashCommand( string command )
	{
		new GameObject( "Splash" ).AddComponent<MenuController>();
		Engine.Step();
		GameObject.Find( "Splash" ).SendMessage( command );
		Engine.Step();
		return Application.loadedLevelName;
	}

	[Fact]
	public void SplashMenuRunsTheTutorialFirstThenOpensTheMenus()
	{
		Scenes.Boot();
		// With no tutorialFinished preference, the main-menu command leads to the loading screen
		// with the tutorial queued.
		Assert.Equal( "loadingScreen", splashCommand( "MainMenu" ) );
		Assert.True( LoadingScreen.IsTutorial );
		Assert.Equal( "tutorial", LoadingScreen.SceneToBeLoaded );

		Scenes.Boot();
		PlayerPrefs.SetInt( "tutorialFinished", 1 );
		Assert.Equal( "mainMenu", splashCommand( "MainMenu" ) );
		Assert.Equal( "matchSetup", splashCommand( "MatchSetup" ) );
		Assert.Equal( "settingsMenu", splashCommand( "Settings" ) );
		splashCommand( "ExitGame" );
		Assert.True( Application.QuitRequested );
	}

	[Fact]
	public void MainMenuRestoresTimeOpensLinksAndEscapesToTheSplashScreen()
	{
		Scenes.Boot();
		// Time is frozen before the menu's first frame, and the menu sets it back to 1.
		Time.timeScale = 0f;
		MainMenu menu = new GameObject().AddComponent<MainMenu>();
		Engine.Step();
		Assert.Equal( 1f, Time.timeScale );
		menu.SendMessage( "openURL", "http://localhost/" );
		Assert.Equal( "http://localhost/", Application.OpenedURL );
		Engine.Keys.Add( KeyCode.Escape );
		Engine.Step();
		Assert.Equal( "splashScreen", Application.loadedLevelName );
	}

	[Fact]
	public void MatchSetupStartsOnceAPlayerHasJoinedWithUnlockedCharacters()
	{
		Scenes.Boot();
		Scenes.Camera();
		MatchSetupController setup = new GameObject( "MatchSetup" ).AddComponent<MatchSetupController>();
		setup.StartButton = Scenes.Button( setup.transform, 0f, -300f, setup.gameObject, "StartGame" );
		setup.aiToggles = new ToggleSwitchController[2];
		for( int i = 0; i < 2; i++ )
		{
			// Join toggles sit at x = i * 300 - 150, that is -150 and 150, each with a button
			// sending toggle to its own object.
			setup.aiToggles[i] = Scenes.Node<ToggleSwitchController>( "join", setup.transform, i * 300f - 150f, 0f );
			Scenes.Button( setup.aiToggles[i].transform, 0f, 0f, setup.aiToggles[i].gameObject, "toggle" );
		}
		LevelSelector levels = Scenes.Node<LevelSelector>( "levels", null, 0f, 200f );
		levels.LevelShot = levels.gameObject.AddComponent<tk2dSprite>();
		levels.LevelNameView = Scenes.Node<tk2dTextMesh>( "name", levels.transform );
		levels.LevelNames = new[] { "Dojo", "Harbour" };
		levels.sceneNames = Scenes.Arenas;
		levels.AllowedLevels = 2;
		ButtonController nextLevel = Scenes.Button( levels.transform, 200f, 0f, levels.gameObject, "changeLevel", "1" );
		Engine.Step();
		Assert.Equal( ButtonController.ButtonState.Disabled, setup.StartButton.State );

		Scenes.Tap( setup.aiToggles[0] );
		Assert.Equal( ButtonController.ButtonState.Enabled, setup.StartButton.State );
		// Choosing Sumo as player 1 disables Start after a frame; Boxer is put back before the
		// match starts.
		GameController.Players[1] = (int)CharacterNames.Sumo;
		Engine.Step();
		Assert.Equal( ButtonController.ButtonState.Disabled, setup.StartButton.State );
		GameController.Players[1] = (int)CharacterNames.Boxer;

		// With two levels the taps go to 1, 0, 1: Harbour, then the first level's shot, then
		// Harbour again, which Start loads as harbour.
		Scenes.Tap( nextLevel );
		Assert.Equal( "Harbour", levels.LevelNameView.text );
		Scenes.Tap( nextLevel );
		Assert.Equal( 0, levels.LevelShot.spriteId );
		Scenes.Tap( nextLevel );
		Scenes.Tap( setup.StartButton );
		Assert.Equal( "loadingScreen", Application.loadedLevelName );
		Assert.Equal( "harbour", LoadingScreen.SceneToBeLoaded );
		// Only toggle 0 was tapped; player 0 is human and player 1 the AI.
		Assert.Equal( new[] { false, true }, GameController.EnableAI );
	}

	/// <summary>
	/// Builds a stats view with its three text meshes and runs one Step so the view fills them.
	/// </summary>
	public static PlayerStatsView StatsScreen()
	{
		PlayerStatsView view = new GameObject().AddComponent<PlayerStatsView>();
		view.winRatio = Scenes.Node<tk2dTextMesh>( "ratio", view.transform );
		view.tournamentsCleared = Scenes.Node<tk2dTextMesh>( "cleared", view.transform );
		view.favoriteCharacter = Scenes.Node<tk2dTextMesh>( "favorite", view.transform );
		Engine.Step();
		return view;
	}

	[Fact]
	public void StatsScreenShowsFavouriteWinRatioAndTournamentsCleared()
	{
		Scenes.Boot();
		Engine.Step();
		Assert.Equal( "No games played", PlayerStats.GetWinRatio() );
		GameController.Players[0] = (int)CharacterNames.Fencer;
		// One Fencer play, two matches and one win give 50%, and clearing "Cup" counts as 1 of 6
		// tournaments.
		PlayerStats.AddCharacterPlay();
		PlayerStats.AddPlayedMatch();
		PlayerStats.AddPlayedMatch();
		PlayerStats.AddMatchWin();
		TournamentData.ClearTournament( "Cup" );

		new GameObject().AddComponent<PlayerStats>();
		PlayerStatsView view = StatsScreen();
		Assert.Equal( "Favorite character: Fencer", view.favoriteCharacter.text );
		Assert.Equal( "2 matches played\nWin ratio: 50%", view.winRatio.text );
		Assert.Equal( "1 of 6 tournaments won", view.tournamentsCleared.text );
	}

	[Fact]
	public void RankViewShowsRankAndProgress()
	{
		Scenes.Boot();
		Engine.Step();
		// 5 XP shows as rank 1 at 50%. With isSmooth off, one Step sets the bar's x scale to 0.5.
		PlayerData.AddXP( 5 );
		RankView view = new GameObject().AddComponent<RankView>();
		view.isSmooth = false;
		view.progressBar = Scenes.Node<ProgressBarController>( "bar", view.transform );
		view.rankNumberText = Scenes.Node<tk2dTextMesh>( "rank", view.transform );
		view.percentageText = Scenes.Node<tk2dTextMesh>( "percent", view.transform );
		Engine.Step();
		Assert.Equal( "1", view.rankNumberText.text );
		Assert.Equal( "50%", view.percentageText.text );
		Assert.Equal( 0.5f, view.progressBar.transform.localScale.x );
	}

	[Fact]
	public void ResolutionOverrideFitsEachNewScenesCamerasToTheScreen()
	{
		Scenes.Boot();
		Engine.ScreenWidth = 1920;
		Engine.ScreenHeight = 1080;
		// Registers a scene that only builds a camera and loads it on a 1920 by 1080 screen; two
		// Steps pass before the camera's first override is checked.
		Engine.Scenes["next"] = () => Scenes.Camera();
		Application.LoadLevel( "next" );
		Engine.Step();
		Engine.Step();
		tk2dCameraResolutionOverride fit = Scenes.Find<tk2dCamera>().resolutionOverride[0];
		Assert.Equal( 1920, fit.width );
		Assert.Equal( 1.35f, fit.scale, 3 );
		Assert.Equal( 60, Application.targetFrameRate );
	}

	[Fact]
	public void CreditsScrollUpAndStartOverPastTheEnd()
	{
		Scenes.Boot();
		ScrollingCredits credits = new GameObject().AddComponent<ScrollingCredits>();
		credits.scrollSpeed = 60f;
		credits.endHeight = 10f;
		// The credits first rise above y = 5 and later go back below 0.
		Assert.True( Scenes.StepUntil( () => credits.transform.localPosition.y > 5f ) );
		Assert.True( Scenes.StepUntil( () => credits.transform.localPosition.y < 0f ) );
	}

	[Fact]
	public void SpawnPointsMarkEachPlayersSide()
	{
		Scenes.Boot();
		SpawnPoint two = Scenes.Node<SpawnPoint>( "spawn", null );
		// A spawn point for player Two turns its child marker's material red after one Step.
		two.player = SpawnPoint.PlayerIndex.Two;
		MeshRenderer marker = Scenes.Node<MeshRenderer>( "marker", two.transform );
		Engine.Step();
		Assert.Equal( Color.red, marker.material.color );
	}
}
