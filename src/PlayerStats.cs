/*
 * Counts matches, wins, tournament wins and plays per character, saving to PlayerPrefs after each
 * increment. The static entry points go through the instance set in Start, so they work only after
 * Start has run. Per-character counts are keyed by the CharacterNames value and stored under
 * "CharacterPlays_" plus the enum name. GetFavoriteCharacter and GetWinRatio turn these into
 * display strings.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PlayerStats : MonoBehaviour
{
	private static PlayerStats instance;

	private int playedMatches;
	private int wonMatches;
	private int wonTournaments;

	private Dictionary<CharacterNames, int> characterPlays;

	public int tournamentCount = 6;

	public static void AddCharacterPlay()
	{
		// Credits the character in player slot 0.
		instance.characterPlays[(CharacterNames)(GameController.Players[0] )]++;
		instance.SaveStats();
	}
	public static void AddPlayedMatch()
	{
		instance.playedMatches++;
		instance.SaveStats();
	}
	public static void AddMatchWin()
	{
		instance.wonMatches++;
		instance.SaveStats();
	}

	private void Start()
	{
		instance = this;
		LoadStats();

		TournamentData.LoadTournamnetData();
	}

	private void Update()
	{
		// A count of zero is replaced by TournamentCounter's value on the next frame.
		if( tournamentCount == 0)
			tournamentCount = TournamentCounter.TournamentCount;
	}


	private void LoadStats()
	{
		characterPlays = new Dictionary<CharacterNames, int>();

		try
		{
			playedMatches = PlayerPrefs.GetInt( "PlayedMatches" );
			wonMatches = PlayerPrefs.GetInt( "WonMatches" );
			wonTournaments = PlayerPrefs.GetInt( "WonTournaments" );

			var names = System.Enum.GetNames( typeof( CharacterNames ) );
			for( int i = 0; i < names.Length; i++ )
			{
				// Pairs the i-th enum name with the value i cast to CharacterNames. A missing key
				// reads as 0 from PlayerPrefs.
				characterPlays.Add( (CharacterNames)i, PlayerPrefs.GetInt( "CharacterPlays_" + names[i] ) );
			}
		}
		catch
		{
			DefaultStats();
		}
	}

	private void SaveStats()
	{
		PlayerPrefs.SetInt( "PlayedMatches", playedMatches );
		PlayerPrefs.SetInt( "WonMatches", wonMatches );
		PlayerPrefs.SetInt( "WonTournaments", wonTournaments );

		var names = System.Enum.GetNames( typeof( CharacterNames ) );
		for( int i = 0; i < characterPlays.Count; i++ )
		{
			PlayerPrefs.SetInt( "CharacterPlays_" + names[i], characterPlays[(CharacterNames)i] );
		}
	}

	private void DefaultStats()
	{
		playedMatches = 0;
		wonMatches = 0;
		wonTournaments = 0;
		characterPlays = new Dictionary<CharacterNames, int>();

		var names = System.Enum.GetNames( typeof( CharacterNames ) );
		for( int i = 0; i < names.Length; i++ )
		{
			characterPlays.Add( (CharacterNames)i, 0 );
		}

		SaveStats();
	}

	public static string GetFavoriteCharacter()
	{
		// The default pair has Value 0, so only positive counts can win. On a tie, the first pair
		// met in the dictionary is kept.
		var high = new KeyValuePair<CharacterNames, int>();

		foreach( KeyValuePair<CharacterNames, int> pair in instance.characterPlays )
			if( pair.Value > high.Value )
				high = pair;

		if( high.Value == 0 )
			return "No games played";

		return high.Key.ToString();
	}

	public static int GetPlayedMatches()
	{
		return instance.playedMatches;
	}

	public static string GetWinRatio()
	{
		if( instance.playedMatches == 0 )
			return "No games played";

		// Truncates the percentage, so 3 wins from 8 matches gives "37%".
		return ( (int)( ( (float)instance.wonMatches / instance.playedMatches ) * 100.0f) ).ToString() + "%";
	}
}
