using UnityEngine;

/// <summary>
/// Runs a round in an arena scene and holds the match state. Awake spawns the fighters; Update
/// counts the clock down and ends the round on a knockout or when the time is up.
/// </summary>
public class GameController : MonoBehaviour
{
	public static int RoundCount = 3;
	public static int[] Players = new int[2];
	public static bool[] EnableAI = new bool[2];
	public static int[] Scores = new int[2];
	public static int[] Knockouts = new int[2];
	public static int[] FastFinishes = new int[2];
	public static RagdollController[] RagDolls = new RagdollController[2];
	public static RagdollController Winner;
	public static bool RoundHasEnded;
	public static bool MatchHasEnded;
	public static float TimeLeft;
	public static string Arena;
	public static int ArenaID;
	public static int AIDifficulty;

	public float roundTime = 60f;
	public float fastFinishTime = 15f;

	// One per character id.
	public RagdollController[] fighterPrefabs;

	public HealthViewController[] healthViews;
	public OnscreenJoypadController[] joypads;

	public static void ResetMatch()
	{
		Scores = new int[2];
		Knockouts = new int[2];
		FastFinishes = new int[2];
		RoundHasEnded = false;
		MatchHasEnded = false;
	}

	/// <summary>
	/// The next round of the same match: the arena is loaded again and the scores stay.
	/// </summary>
	public static void ContinueGame()
	{
		LoadingScreen.SceneToBeLoaded = Arena;
		Application.LoadLevel( "loadingScreen" );
	}

	private void Awake()
	{
		RoundHasEnded = false;

		foreach( SpawnPoint spawn in FindObjectsOfType( typeof( SpawnPoint ) ) )
		{
			int i = spawn.player == SpawnPoint.PlayerIndex.One ? 0 : 1;

			RagDolls[i] = (RagdollController)Instantiate( fighterPrefabs[Players[i]], spawn.transform.position, Quaternion.identity );
			RagDolls[i].playerID = i;

			joypads[i].TargetRagdoll = RagDolls[i];
			joypads[i].gameObject.SetActiveRecursively( !EnableAI[i] );
		}

		TimeLeft = roundTime;
	}

	private void Update()
	{
		if( RoundHasEnded )
			return;

		TimeLeft = Mathf.Max( TimeLeft - Time.deltaTime, 0f );

		for( int i = 0; i < 2; i++ )
			healthViews[i].SetText( RagDolls[i].CharacterName, RagDolls[i].health, RagDolls[i].maxHealth );

		// A knockout ends the round at once; when the time is up, less health loses and a draw
		// goes to player 0.
		bool knockout = RagDolls[0].health <= 0f || RagDolls[1].health <= 0f;
		if( !knockout && TimeLeft > 0f )
			return;

		int loser = RagDolls[0].health < RagDolls[1].health ? 0 : 1;
		int winner = 1 - loser;

		RoundHasEnded = true;
		Winner = RagDolls[winner];

		Scores[winner]++;
		if( knockout )
		{
			Knockouts[winner]++;
			if( roundTime - TimeLeft <= fastFinishTime )
				FastFinishes[winner]++;
		}

		MatchHasEnded = Scores[winner] >= RoundCount;
		if( MatchHasEnded )
			GameOverController.SetVictoryNames( Winner.CharacterName, RagDolls[loser].CharacterName );

		GameOverController.Show();
	}
}
