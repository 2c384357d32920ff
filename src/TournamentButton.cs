using UnityEngine;

/// <summary>
/// One tournament in the tournament menu: a match against each opponent in turn, each in its own
/// arena. Its button sends it "startTournament". The statics describe the tournament being played.
/// </summary>
public class TournamentButton : MonoBehaviour
{
	public string tournamentName;
	public int xpReward;
	public string loadingQuote = string.Empty;
	public CharacterNames[] opponents;
	public string[] arenas;

	public static bool TournamentActive { get; set; }
	public static string TournamentName { get; private set; }
	public static int XPReward { get; private set; }
	public static string LoadingQuote { get; private set; }
	public static bool TournamentHasEnded { get; private set; }

	private static CharacterNames[] opponentList;
	private static string[] arenaList;
	private static int phase;

	public static bool TournamentSuccesful
	{
		get { return TournamentActive && GameController.MatchHasEnded && phase == opponentList.Length - 1 && !GameController.EnableAI[GameController.Winner.playerID]; }
	}

	public static bool TournamentFailed
	{
		get { return TournamentActive && GameController.MatchHasEnded && GameController.EnableAI[GameController.Winner.playerID]; }
	}

	private void startTournament()
	{
		TournamentName = tournamentName;
		XPReward = xpReward;
		LoadingQuote = loadingQuote;
		opponentList = opponents;
		arenaList = arenas;

		TournamentActive = true;

		RetryTournament();
	}

	public static void RetryTournament()
	{
		phase = 0;
		TournamentHasEnded = false;

		startMatch();
	}

	/// <summary>
	/// After a won match: starts the next one and returns true, or, after the last, marks the
	/// tournament cleared and returns false.
	/// </summary>
	public static bool UpdateTournamentPhase()
	{
		if( phase < opponentList.Length - 1 )
		{
			phase++;
			startMatch();
			return true;
		}

		TournamentHasEnded = true;
		TournamentData.ClearTournament( TournamentName );
		return false;
	}

	private static void startMatch()
	{
		GameController.Players = new int[] { GameController.Players[0], (int)opponentList[phase] };
		GameController.EnableAI = new bool[] { false, true };
		GameController.Arena = arenaList[phase];

		GameController.ResetMatch();

		LoadingScreen.SceneToBeLoaded = GameController.Arena;
		Application.LoadLevel( "loadingScreen" );
	}
}
