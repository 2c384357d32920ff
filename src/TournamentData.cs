/*
 * Keeps the names of cleared tournaments in a list mirrored to PlayerPrefs as one comma-joined
 * string. LoadTournamnetData reads the list back, and ClearTournament adds a name only once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tournaments cleared, kept in PlayerPrefs by name.
/// </summary>
public class TournamentData
{
	private static List<string> clearedTournaments = new List<string>();

	public static void LoadTournamnetData()
	{
		clearedTournaments = new List<string>( PlayerPrefs.GetString( "clearedTournaments" ).Split( new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries ) );
	}

	public static int GetClearedTournaments()
	{
		return clearedTournaments.Count;
	}

	public static int GetTournamentCount()
	{
		return TournamentCounter.TournamentCount;
	}

	public static void ClearTournament( string tournamentName )
	{
		if( clearedTournaments.Contains( tournamentName ) )
			return;

		clearedTournaments.Add( tournamentName );
		// The whole list is written each time, so the saved string matches the list after every
		// clear.
		PlayerPrefs.SetString( "clearedTournaments", string.Join( ",", clearedTournaments.ToArray() ) );
	}
}
