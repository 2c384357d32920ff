using UnityEngine;

/// <summary>
/// On the permanent object: how many tournaments the game has.
/// </summary>
public class TournamentCounter : MonoBehaviour
{
	public int tournamentCount = 6;

	public static int TournamentCount { get; private set; }

	private void Awake()
	{
		TournamentCount = tournamentCount;
	}
}
