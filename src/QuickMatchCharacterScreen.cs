/*
 * Runs the quick-match setup screen: two sliders pick characters and a switch decides whether
 * player two is human or AI. Update copies the UI state into GameController every frame. It also
 * enables the continue button only while both picked characters are unlocked. The static fields
 * keep the choices between visits to this scene. Leaving goes either to level selection with the
 * chosen round count, or straight to a random arena through the loading screen.
 */
using UnityEngine;

public class QuickMatchCharacterScreen : MonoBehaviour
{
	public CharacterSlider player0Character;
	public CharacterSlider player1Character;

	public ButtonController continueButton;

	public ToggleSwitchController multiplayerSwitch;

	public tk2dTextMesh p0Name;
	public tk2dTextMesh p1Name;

	/// <summary>
	/// Static, so the multiplayer choice and AI difficulty outlast a scene reload.
	/// </summary>
	private static bool isMultiplayer = false;
	private static float aiDifficulty;

	private static int p0char = 0;
	private static int p1char = 0;

	public SpinButtonController roundCountSpin;

	public string[] levelNames;

	private void getAI( GameData.MessageArguments args )
	{
		// Returns the difficulty by filling the caller's argument holder.
		args.args = new object[1];
		args.args[0] = aiDifficulty;
	}

	private void setAI( object val )
	{
		aiDifficulty = System.Convert.ToSingle( val );

		// Puts the sliders back on the stored picks after the difficulty changes.
		player0Character.currentID = p0char;
		player1Character.currentID = p1char;
	}

	private void Start()
	{
		roundCountSpin.GetValueTarget = GameObject.Find( "PermanentPrefab" );
		roundCountSpin.GetValueMessage = "GetMatchRoundCount";

		multiplayerSwitch.ToggleValue = isMultiplayer;

		p0char = GameController.Players[0];
		p1char = GameController.Players[1];

		AdManager.HideAd();
	}

	private void Update()
	{
		// Scales and truncates, so 0.5 becomes 50.
		GameController.AIDifficulty = (int)(aiDifficulty*100.0f);

		isMultiplayer = multiplayerSwitch.ToggleValue;

		// Slot 0 is always human; slot 1 is AI unless the multiplayer switch is on.
		GameController.EnableAI = new bool[] { false, !isMultiplayer };

		p0char = player0Character.currentID;
		p1char = player1Character.currentID;

		p0Name.text = player0Character.characterNames[p0char];
		p0Name.Commit();

		p1Name.text = player0Character.characterNames[p1char];
		p1Name.Commit();

		var leftEnabled = PlayerData.IsCharacterUnlocked( player0Character.currentID );
		var rightEnabled = PlayerData.IsCharacterUnlocked( player1Character.currentID );

		var bothEnabled = leftEnabled && rightEnabled;

		// Changes the button only when the unlock condition flips, so it is not reassigned every
		// frame.
		if( continueButton.State == ButtonController.ButtonState.Disabled )
		{
			if( bothEnabled )
				continueButton.State = ButtonController.ButtonState.Enabled;
		}
		else
		{
			if( !bothEnabled )
				continueButton.State = ButtonController.ButtonState.Disabled;
		}


		if( Input.GetKeyDown( KeyCode.Escape ) )
			mainMenu();
	}

	private void showLevelSelection()
	{
		GameController.EnableAI = new bool[] { false, !multiplayerSwitch.ToggleValue };
		GameController.Players = new int[] { p0char, p1char };

		TournamentButton.TournamentActive = false;

		GameController.RoundCount = roundCountSpin.currentValue;

		Application.LoadLevel( "quickMatchLevelSelection" );
	}

	private void advance()
	{
		GameController.EnableAI = new bool[] { false, !multiplayerSwitch.ToggleValue };
		GameController.Players = new int[] { p0char, p1char };

		TournamentButton.TournamentActive = false;


		GameController.ResetMatch();

		// The upper bound of the integer Random.Range is exclusive, so any index is valid; an
		// empty levelNames array throws here.
		GameController.Arena = levelNames[ Random.Range( 0, levelNames.Length ) ];
		GameController.RoundCount = roundCountSpin.currentValue;

		// The loading scene then opens the arena named here.
		LoadingScreen.SceneToBeLoaded = GameController.Arena;

		Application.LoadLevel( "loadingScreen" );
	}

	private void mainMenu()
	{
		Application.LoadLevel( "mainMenu" );
	}

	private void purchaseCharacter( object charID )
	{
		int cID = System.Convert.ToInt32( charID );

		// Builds the product identifier from the formatted bundle name, so the purchase callback
		// in PlayerData can recover the bundle from its last segment.
		StoreManager.PurchaseProduct( "com.cyrorex.dictator.characterbundle." + PlayerData.formatBundleName( PlayerData.getCharacterBundleName( cID ) ), 1 );
	}
}
