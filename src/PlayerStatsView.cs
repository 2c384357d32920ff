/*
 * Fills three text meshes once, in Start, from PlayerStats and TournamentData. Commit is called
 * after each change so tk2d rebuilds the text, and nothing refreshes later.
 */
using UnityEngine;

public class PlayerStatsView : MonoBehaviour
{
	public tk2dTextMesh winRatio;
	public tk2dTextMesh tournamentsCleared;
	public tk2dTextMesh favoriteCharacter;

	private void Start()
	{
		favoriteCharacter.text = "Favorite character: " + PlayerStats.GetFavoriteCharacter();
		favoriteCharacter.Commit();

		winRatio.text = PlayerStats.GetPlayedMatches() + " matches played\nWin ratio: " + PlayerStats.GetWinRatio();
		winRatio.Commit();

		tournamentsCleared.text = TournamentData.GetClearedTournaments() + " of " + TournamentData.GetTournamentCount() + " tournaments won";
		tournamentsCleared.Commit();
	}

	private void Update()
	{

	}
}
