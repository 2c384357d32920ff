// The host's part, in place of the engine's scene files: builds from code the permanent object and
// the scenes of a quick match, wired as the editor would wire them. The tests build their scenes
// with these too.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Each name is registered as a scene built by Arena and is also given to the character screen
	/// as its level names, so both lists agree.
	/// </summary>
	public static readonly string[] Arenas = { "dojo", "harbour" };
	/// <summary>
	/// Enum names in declaration order, so a name's index is its character id; fighterPrefabs,
	/// built from this list, is indexed by that id.
	/// </summary>
	public static readonly string[] Fighters = Enum.GetNames( typeof( CharacterNames ) );

	/// <summary>
	/// Set by Boot; the character screen's round spinner finds it again by its name,
	/// PermanentPrefab.
	/// </summary>
	public static GameObject Permanent;

	/// <summary>A fresh engine with the permanent object and the quick match's scenes in its table.</summary>
	public static void Boot()
	{
		// Engine.Reset does not touch the statics of GameController, TouchManager and the other
		// classes, so each is set back here before a run or a test.
		Engine.Reset();
		// Reset has just set frameCount to 0, so Flush marks frame 0 as already read: the first
		// Step sees no touches, and no finger held from earlier survives.
		TouchManager.Flush();
		GameController.RoundCount = 3;
		// With difficulty 0, an AI fighter's steering is aiSteering * 0 / 100, which is zero, so a
		// computer-played fighter stands still.
		GameController.AIDifficulty = 0;
		GameController.ResetMatch();
		TournamentButton.TournamentActive = false;
		global::LoadingScreen.IsTutorial = false;

		Engine.Scenes["quickMatchCharacterSelection"] = CharacterScreen;
		Engine.Scenes["loadingScreen"] = LoadingScene;
		// Every arena name maps to the same builder, so the arenas differ only by name.
		foreach( string arena in Arenas )
			Engine.Scenes[arena] = Arena;

		Permanent = new GameObject( "PermanentPrefab" );
		Permanent.AddComponent<GameData>();
		PlayerData data = Permanent.AddComponent<PlayerData>();
		// Read from the program's own folder; File.ReadAllText throws if the file is absent, so
		// Boot fails before any scene loads.
		data.levelsAndRanks = new TextAsset( File.ReadAllText( Path.Combine( AppContext.BaseDirectory, "levelsAndRanks.txt" ) ) );
		data.defaultCharacters = new[] { CharacterNames.Boxer, CharacterNames.Wrestler };
		// Sumo and Ninja are sold in a bundle rather than given by default; the character screen's
		// purchase button asks for Sumo.
		data.characterBundles = new[] { new CharacterBundle { bundleName = "Basic Bundle", bundlePrice = "1.99", characters = new[] { CharacterNames.Sumo, CharacterNames.Ninja } } };
		// Engine.Prefab takes the popup out of the scene, so it never runs and serves only as an
		// original to copy.
		data.LevelupPopup = Engine.Prefab( new GameObject( "LevelUpPopup" ) ).transform;
		Permanent.AddComponent<PlayerStats>();
		Permanent.AddComponent<ResolutionOverride>().resolutions = new[] { new tk2dCameraResolutionOverride() };
		Permanent.AddComponent<TournamentCounter>();
	}

	/// <summary>Runs frames until done() holds; false if it still doesn't after that many.</summary>
	public static bool StepUntil( Func<bool> done, int frames = 600 )
	{
		// done is checked before each frame, so a condition that is already true costs no frame.
		// It is evaluated once more on return, so a predicate that sleeps, as in Program, can
		// sleep frames + 1 times.
		for( int i = 0; i < frames && !done(); i++ )
			Engine.Step();
		return done();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		// Gives null when no object of that type exists; when several exist, the first one that
		// FindObjectsOfType lists is used.
		UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType( typeof( T ) );
		return found.Length > 0 ? (T)found[0] : null;
	}

	/// <summary>Waits until the loading screen has the arena in, then taps on; returns its versus text.</summary>
	public static string EnterArena()
	{
		// A loading text that starts with TAP is taken as the sign that the arena is ready; after
		// the default 600 frames, the wait gives up.
		StepUntil( () => Find<LoadingScreen>() != null && Find<LoadingScreen>().loadingText.text.StartsWith( "TAP" ) );
		string versus = Find<LoadingScreen>().loadingText.text;
		// The world origin maps to the screen's centre, as TouchAt shows.
		Tap( Vector2.zero );
		return versus;
	}

	/// <summary>Player 0 holds its stick toward the opponent's head until the round ends.</summary>
	public static void Fight( Action<int> eachFrame = null )
	{
		// Only player 0 is steered from here.
		OnscreenJoypadController pad = Find<GameController>().joypads[0];
		// 7200 frames are 120 game seconds at 1/60 s each, twice the default roundTime of 60, so
		// the loop ends even if the round never does.
		for( int frame = 0; !GameController.RoundHasEnded && frame < 7200; frame++ )
		{
			// A unit vector from player 0's head toward player 1's head, recomputed every frame as
			// both heads move.
			Vector2 toward = ( GameController.RagDolls[1].head.position - GameController.RagDolls[0].head.position ).normalized;
			// The touch is held at 90% of the pad's radius: with Radius 60 it sits 54 units from
			// the pad's centre, toward the opponent. Finger 1 keeps it apart from Tap's finger 0,
			// and Began only on the first frame makes it one continuous hold.
			Engine.Touches = new[] { TouchAt( (Vector2)pad.transform.position + toward * pad.Radius * 0.9f, frame == 0 ? TouchPhase.Began : TouchPhase.Moved, 1 ) };
			Engine.Step();
			if( eachFrame != null )
				eachFrame( frame );
		}
		// Emptied afterwards, so the held finger is gone from the next frame's input.
		Engine.Touches = new Touch[0];
	}

	/// <summary>A touch at a world point of the GUI camera, which sits at the origin.</summary>
	public static Touch TouchAt( Vector2 world, TouchPhase phase, int finger = 0 )
	{
		// Shifts by half the screen: on the default 1024 by 768 screen, world (0, 0) becomes
		// screen (512, 384), and with the camera's orthographicSize of 384, one world unit is one
		// pixel.
		return new Touch { fingerId = finger, phase = phase, position = world + new Vector2( Engine.ScreenWidth / 2f, Engine.ScreenHeight / 2f ) };
	}

	/// <summary>A tap: pressed for one frame, released on the next, then a frame for what it set off.</summary>
	public static void Tap( Vector2 world )
	{
		// The Ended frame comes 1/60 s after the press, well under TouchManager's tapTime of 0.3
		// s, so TouchManager marks that touch Pressed as well as Released.
		foreach( TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended } )
		{
			Engine.Touches = new[] { TouchAt( world, phase ) };
			Engine.Step();
		}
		Engine.Touches = new Touch[0];
		// A LoadLevel sent during the release frame takes effect at the end of that frame; this
		// frame then runs the new scene's Awake, Start and Update.
		Engine.Step();
	}

	/// <summary>
	/// Taps at the component's world position, where a ButtonController centres its hit box.
	/// </summary>
	public static void Tap( Component c ) { Tap( c.transform.position ); }

	/// <summary>
	/// A null parent leaves the node at the top of the scene, where x and y are world coordinates.
	/// </summary>
	public static GameObject Node( string name, Transform parent, float x = 0f, float y = 0f )
	{
		GameObject node = new GameObject( name );
		node.transform.parent = parent;
		node.transform.localPosition = new Vector3( x, y, 0f );
		return node;
	}

	public static T Node<T>( string name, Transform parent, float x = 0f, float y = 0f ) where T : Component
	{
		return Node( name, parent, x, y ).AddComponent<T>();
	}

	public static ButtonController Button( Transform parent, float x, float y, GameObject target, string command, string parameter = "" )
	{
		ButtonController button = Node<ButtonController>( command, parent, x, y );
		button.target = target;
		button.Command = command;
		button.parameter = parameter;
		// Every button gets a caption mesh because ButtonController.Caption reads and writes
		// captionText.
		button.captionText = Node<tk2dTextMesh>( "caption", button.transform );
		return button;
	}

	public static GameObject Camera( string tag = "MainCamera" )
	{
		// The tag chooses the camera: Camera.mainCamera looks for MainCamera, so it does not find
		// an arena's GUICamera.
		GameObject camera = new GameObject( "Camera" ) { tag = tag };
		camera.AddComponent<Camera>();
		camera.AddComponent<tk2dCamera>();
		return camera;
	}

	static void CharacterScreen()
	{
		Camera();
		QuickMatchCharacterScreen screen = new GameObject( "QuickMatchCharacterScreen" ).AddComponent<QuickMatchCharacterScreen>();
		Transform t = screen.transform;
		screen.player0Character = Node<CharacterSlider>( "player0", t, -250f, 100f );
		screen.player1Character = Node<CharacterSlider>( "player1", t, 250f, 100f );
		// Each slider's arrow sits 100 units below it and steps forward only; no backward arrow is
		// built.
		foreach( CharacterSlider slider in new[] { screen.player0Character, screen.player1Character } )
		{
			slider.characterNames = Fighters;
			Button( slider.transform, 0f, -100f, slider.gameObject, "step", "1" );
		}
		screen.p0Name = Node<tk2dTextMesh>( "p0Name", t );
		screen.p1Name = Node<tk2dTextMesh>( "p1Name", t );
		screen.multiplayerSwitch = Node<ToggleSwitchController>( "multiplayer", t, 0f, 250f );
		Button( screen.multiplayerSwitch.transform, 0f, 0f, screen.multiplayerSwitch.gameObject, "toggle" );
		screen.roundCountSpin = Node<SpinButtonController>( "rounds", t, 0f, 100f );
		// Found by name, so Boot must have made the permanent object first; the spinner sends its
		// new value there as SetMatchRoundCount.
		screen.roundCountSpin.SetValueTarget = GameObject.Find( "PermanentPrefab" );
		screen.roundCountSpin.SetValueMessage = "SetMatchRoundCount";
		Button( screen.roundCountSpin.transform, 0f, 0f, screen.roundCountSpin.gameObject, "step", "1" );
		screen.levelNames = Arenas;
		screen.continueButton = Button( t, 0f, -300f, screen.gameObject, "advance" );
		Button( t, 250f, -300f, screen.gameObject, "showLevelSelection" );
		// The parameter is Sumo's id as text, 3, since Sumo is the fourth name in CharacterNames.
		Button( t, -250f, -300f, screen.gameObject, "purchaseCharacter", ( (int)CharacterNames.Sumo ).ToString() );
	}

	static void LoadingScene()
	{
		LoadingScreen screen = new GameObject( "LoadingScreen" ).AddComponent<LoadingScreen>();
		Transform t = screen.transform;
		screen.loadingText = Node<tk2dTextMesh>( "loadingText", t );
		screen.screenTip = Node<tk2dTextMesh>( "screenTip", t );
		screen.loadingScreenTips = new[] { "Aim for the head.^Then aim again." };
		screen.centerAnchor = Node( "centerAnchor", t ).transform;
		screen.characterNames = Fighters;
		// One pose per fighter, in the same order as characterNames; each is a prefab that never
		// runs.
		screen.characterPoses = Array.ConvertAll( Fighters, name => Engine.Prefab( new GameObject( name + "Pose" ) ).transform );
		Node<Camera>( "Camera", t );
	}

	/// <summary>An arena; its fighters stand 400 units apart.</summary>
	static void Arena()
	{
		// Tagged GUICamera, so the arena has no main camera; TouchAt assumes this camera stays at
		// the origin.
		Camera( "GUICamera" );
		GameController game = new GameObject( "GameController" ).AddComponent<GameController>();
		// Select passes each name with its index, which Fighter takes as the id, so entry i is the
		// prefab for character id i, as GameController's fighterPrefabs[Players[i]] needs.
		game.fighterPrefabs = Fighters.Select( Fighter ).ToArray();
		game.healthViews = new HealthViewController[2];
		game.joypads = new OnscreenJoypadController[2];
		for( int i = 0; i < 2; i++ )
		{
			// Player 0 goes on the left (side -1) and player 1 on the right.
			float side = i == 0 ? -1f : 1f;
			SpawnPoint spawn = Node<SpawnPoint>( "Spawn" + i, null, 200f * side, 0f );
			spawn.player = (SpawnPoint.PlayerIndex)i;
			Node<MeshRenderer>( "marker", spawn.transform );

			// Health views sit at x = -300 and 300, 330 units up; GameController updates view i
			// from RagDolls[i] every frame.
			HealthViewController view = game.healthViews[i] = Node<HealthViewController>( "Health" + i, null, 300f * side, 330f );
			view.PlayerIndex = i;
			view.nameText = Node<tk2dTextMesh>( "name", view.transform );
			view.healthBar = Node<ProgressBarController>( "bar", view.transform );
			view.scoreCountergemPrefab = Engine.Prefab( new GameObject( "Gem" ).AddComponent<tk2dSprite>() ).transform;

			// Pad 0 sits at (-380, -250), and Fight's touches circle this point.
			OnscreenJoypadController pad = game.joypads[i] = Node<OnscreenJoypadController>( "Joypad" + i, null, 380f * side, -250f );
			pad.Radius = 60f;
			pad.baseSprite = pad.gameObject.AddComponent<tk2dSprite>();
			pad.stickSprite = Node<tk2dSprite>( "stick", pad.transform );
			GameObject arrow = new GameObject( "GuideArrow" );
			arrow.AddComponent<Quad>();
			pad.guideArrowPrefab = Engine.Prefab( arrow.AddComponent<GuideArrow>() ).transform;
		}
		// Program prints this clock's text mesh every game second.
		Node<GameTimerController>( "Clock", null, 0f, 330f ).gameObject.AddComponent<tk2dTextMesh>();
		// Built into every arena, so the game over screen is already there when the round ends.
		GameOverScreen();
	}

	static RagdollController Fighter( string name, int id )
	{
		RagdollController fighter = new GameObject( name ).AddComponent<RagdollController>();
		fighter.CharacterName = name;
		// The colour shades by id: id 0 gives (0, 0.5, 1) and id 5 gives (1, 0.5, 0).
		fighter.BoxModelColor = new Color( id / 5f, 0.5f, 1f - id / 5f );
		// The head sits 50 units above the body; steering, hits and Fight's aiming all use the
		// head's position.
		fighter.head = Node( "head", fighter.transform, 0f, 50f ).transform;
		// Returned as a prefab, so it never runs; GameController spawns copies of it at the spawn
		// points.
		return Engine.Prefab( fighter );
	}

	static void GameOverScreen()
	{
		GameOverController screen = new GameObject( "GameOver" ).AddComponent<GameOverController>();
		screen.gameObject.AddComponent<UIGroup>();
		Transform t = screen.transform;
		GameObject g = screen.gameObject;
		screen.mainCaption = Node<tk2dTextMesh>( "mainCaption", t, 0f, 200f );
		screen.winPointsCaption = Node<tk2dTextMesh>( "winPoints", t, 0f, 100f );
		screen.coinsCaption = Node<tk2dTextMesh>( "coins", t );
		screen.xpGainedCaption = Node<tk2dTextMesh>( "xpGained", t );
		screen.xpGainedBar = Node<ProgressBarController>( "xpBar", t, 0f, 40f );
		// The rank bar lies three levels deep, under rank at y 300 and its panel.
		screen.playerRankProgressBar = Node<ProgressBarController>( "bar", Node( "panel", Node( "rank", t, 0f, 300f ).transform ).transform );
		screen.xpStarTarget = screen.playerRankProgressBar.transform;
		// The XP star prefab carries MoveTo, which flies to its target and destroys itself on
		// arrival.
		screen.xpStarPrefab = Engine.Prefab( new GameObject( "XPStar" ).AddComponent<MoveTo>() ).transform;
		screen.continueButton = Button( t, 0f, -100f, g, "continueGame" );
		screen.rematchButton = Button( t, 200f, -100f, g, "reMatch" );
		screen.twitterButton = Button( t, -200f, -180f, g, "tweet" );
		screen.fbButton = Button( t, 200f, -180f, g, "facebook" );
		screen.everyplayShareButton = Button( t, 0f, -260f, g, "showEveryplayClient" );
		// The exit button is the only button not kept in a field.
		Button( t, 0f, -180f, g, "exitToMenu" );
	}
}
