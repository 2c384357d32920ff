/*
 * Keeps player progression as static state: rank, experience, unlocked characters and demo
 * character timers, all stored in PlayerPrefs. Start applies the chosen preset and hooks the store
 * events. It then parses the levels-and-ranks text asset and loads the save, and finally seeds
 * GameController.Players. The instance field is set before LoadStats, because setDefaultValues,
 * SkipTutorial, ShowLevelUp and the bundle helpers read it. Store purchases unlock a bundle by
 * matching the last dot-separated part of the product identifier against bundle names passed
 * through formatBundleName.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// Set up in the inspector; characterBundleListReceived overwrites bundlePrice with the store's
/// price.
/// </summary>
[System.Serializable]
public class CharacterBundle
{
	public string bundleName;
	public string bundlePrice;
	public CharacterNames[] characters;
}

public class PlayerData : MonoBehaviour
{
	public enum PlayerDataPreset
	{
		None,
		Debug,
		WebRelease,
		DeviceRelease,
		PromoRelease
	}
	
	private static string statsFileName = "/player.dat";

	public Transform LevelupPopup;
	
	public TextAsset levelsAndRanks;
	/// <summary>
	/// Indexed by rank, and each entry is the experience needed to leave that rank; rankNames runs
	/// in parallel, one name per line of the asset.
	/// </summary>
	private static List<int> xpLevels;
	private static List<string> rankNames;

	public CharacterBundle[] characterBundles;

	public static string UniqueID { get; set; }
	public static List<int> UnlockedCharacters { get; set; }//Array of unlocked characters id
	public static Dictionary<int, float> DemoCharacterTimers { get; set; }//Characters loaded for demos only and their expiration timer
	public static int Rank { get; set; }
	public static int ExperiencePoints { get; set; }
	public static int NextLevelXP { get; set; }
	public static int GainedXP { get; private set; }
	/// <summary>
	/// Float division, so 150 of 300 gives 0.5, and a NextLevelXP of zero yields infinity or NaN
	/// rather than an exception.
	/// </summary>
	public static float CurrentProgress { get { return (float)ExperiencePoints / NextLevelXP; } }
	/// <summary>
	/// Truncates, so a progress of 0.499 shows as 49.
	/// </summary>
	public static int CurrentProgressPercent { get { return (int)( 100.0f * CurrentProgress ); } }
	/// <summary>
	/// A rank past the end of the table falls back to the last rank name.
	/// </summary>
	public static string RankName { get { try { return rankNames[Rank]; } catch { return rankNames[rankNames.Count - 1]; } } }
	public static string GetRankName( int rank ) { try { return rankNames[rank]; } catch { return "no such rank"; } }

	private static PlayerData instance;

	public PlayerDataPreset dataPreset;

	public bool ResetSaveOnStartup;
	public bool enableAllCharacters;
	public bool skipTutorial;
	/// <summary>
	/// Reads the instance, so this is only usable after Start has run.
	/// </summary>
	public static bool SkipTutorial { get { return instance.skipTutorial; } }
	public CharacterNames[] defaultCharacters;

	private void Start()
	{
		// The preset overrides the inspector checkboxes; None leaves them as set.
		switch( dataPreset )
		{
			case PlayerDataPreset.None:
				break;
			case PlayerDataPreset.Debug:
				ResetSaveOnStartup = true;
				enableAllCharacters = true;
				skipTutorial = true;
				break;
			case PlayerDataPreset.DeviceRelease:
				ResetSaveOnStartup = false;
				enableAllCharacters = false;
				skipTutorial = false;
				break;
			case PlayerDataPreset.WebRelease:
				ResetSaveOnStartup = false;
				enableAllCharacters = false;
				skipTutorial = true;
				break;
			case PlayerDataPreset.PromoRelease:
				ResetSaveOnStartup = false;
				enableAllCharacters = true;
				skipTutorial = false;
				break;
		}

		AdManager.CreateAd( AdManager.AdSize.SmartBanner, AdManager.AdPosition.Bottom, AdManager.AdPosition.Center, false );
		AdManager.HideAd();

		StoreManager.PurchaseSuccess += characterBundlePurchased;
		StoreManager.ProductListReceived += characterBundleListReceived;

		// Debug builds wipe the saved data on every start, whatever the preset.
		if( ResetSaveOnStartup || Debug.isDebugBuild )
			PlayerPrefs.DeleteAll();

		// Must come before LoadStats, since a missing save leads to setDefaultValues, which reads
		// instance.defaultCharacters.
		instance = this;

		requestCharacterBundleList();

		xpLevels = new List<int>();
		rankNames = new List<string>();

		// Each line is "xp,name", so "100, Recruit" adds 100 and "Recruit". A line without a
		// comma, or with a non-numeric first field, throws and stops Start.
		StringReader reader = new StringReader( levelsAndRanks.text );
		string data;
		while( ( data = reader.ReadLine() ) != null )
		{
			Logger.Log( data );

			var split = data.Split( new char[] { ',' } );
			xpLevels.Add( Convert.ToInt32( split[0].Trim() ) );
			rankNames.Add( split[1].Trim() );
		}
		
		reader.Close();

		// Starting values only; LoadStats overwrites ExperiencePoints and Rank from the save.
		NextLevelXP = xpLevels[0];
		ExperiencePoints = 0;
		Rank = 0;

		LoadStats();

		//Enable all characters in debug
		if( instance.enableAllCharacters )
			for( int i = 0; i < 100; i++ )
				if( !UnlockedCharacters.Contains( i ) )
					UnlockedCharacters.Add( i );

		// The first unlocked character goes to slot 1 and the second to slot 0, so unlocked [3, 5]
		// gives Players = [5, 3]. With only one unlocked character, slot 0 stays 0.
		GameController.Players = new int[2];
		for( int i = 0; i < UnlockedCharacters.Count; i++ )
		{
			if( i < 2 )
				GameController.Players[i == 0 ? 1 : 0] = UnlockedCharacters[i];
		}
	}

	private void Update()
	{
		try
		{
			// Re-derives the threshold from Rank every frame. Ranks beyond the table keep using
			// its last threshold.
			NextLevelXP = xpLevels[Rank];
		}
		catch
		{
			NextLevelXP = xpLevels[xpLevels.Count - 1];
		}
	}

	/// <summary>
	/// When XP reaches the threshold, ExperiencePoints is set to zero, so any excess is dropped and
	/// the rank rises by at most one per call. With a threshold of 100, 90 + 30 gives rank + 1 and
	/// 0 XP. It saves on every call and returns whether a level-up happened.
	/// </summary>
	public static bool AddXP( int xp )
	{
		bool isLevelUp = false;

		Logger.Log( "adding " + xp + " xp" );

		GainedXP = xp;

		ExperiencePoints += xp;

		if( ExperiencePoints >= NextLevelXP )
		{
			ExperiencePoints = 0;

			Rank++;
			// Clamped so ranks past the table reuse its last threshold.
			NextLevelXP = xpLevels[Mathf.Min( Rank, xpLevels.Count - 1 )];

			isLevelUp = true;
		}
		SaveStats();

		return isLevelUp;
	}

	/// <summary>
	/// Saves first, then spawns the popup prefab held by the instance.
	/// </summary>
	public static void ShowLevelUp()
	{
		SaveStats();

		Instantiate( instance.LevelupPopup );
	}

	public static void UnlockCharacter( int cID )
	{
		// Skips characters already unlocked, so the list gets no duplicates and no needless save.
		if( !IsCharacterUnlocked( cID ) )
		{
			UnlockedCharacters.Add( cID );

			SaveStats();
		}
	}

	/// <summary>
	/// Finds the first bundle that contains cID and unlocks every character in it, saving after
	/// each one newly added.
	/// </summary>
	public static void UnlockCharacterBundle( int cID )
	{
		List<CharacterNames> llchars = null;
		for( int i = 0; i < instance.characterBundles.Length; i++ )
		{
			for( int j = 0; j < instance.characterBundles[i].characters.Length; j++ )
				if( (int)instance.characterBundles[i].characters[j] == cID )
				{
					llchars = new List<CharacterNames>( instance.characterBundles[i].characters );
					break;
				}
			if( llchars != null )
				break;
		}
		if( llchars != null )
		{
			foreach( CharacterNames charid in llchars )
				if( !UnlockedCharacters.Contains( (int)charid ) )
				{
					UnlockedCharacters.Add( (int)charid );
					SaveStats();
				}
		}

	}
	/// <summary>
	/// Matches on the formatted name, so "Basic Bundle" is found by "basicbundle".
	/// </summary>
	public static void UnlockCharacterBundle( string formattedBundleName )
	{
		List<CharacterNames> llchars = null;
		for( int i = 0; i < instance.characterBundles.Length; i++ )
		{
			if( formatBundleName( instance.characterBundles[i].bundleName ) == formattedBundleName )
			{
				llchars = new List<CharacterNames>( instance.characterBundles[i].characters );
				break;
			}
		}
		
		if( llchars != null )
		{
			foreach( CharacterNames charid in llchars )
				if( !UnlockedCharacters.Contains( (int)charid ) )
				{
					UnlockedCharacters.Add( (int)charid );
					SaveStats();
				}
		}
		
	}

	public static string getCharacterBundleName( int cID )
	{
		for( int i = 0; i < instance.characterBundles.Length; i++ )
		{
			for( int j = 0; j < instance.characterBundles[i].characters.Length; j++ )
				if( (int)instance.characterBundles[i].characters[j] == cID )
					return instance.characterBundles[i].bundleName;
		}
		// Returns the literal text "null", not a null reference, when no bundle holds the
		// character; getCharacterBundlePrice does the same.
		return "null";
	}
	public static string getCharacterBundlePrice( int cID )
	{
		for( int i = 0; i < instance.characterBundles.Length; i++ )
		{
			for( int j = 0; j < instance.characterBundles[i].characters.Length; j++ )
				if( (int)instance.characterBundles[i].characters[j] == cID )
					return instance.characterBundles[i].bundlePrice;
		}
		return "null";
	}

	public static string formatBundleName( string bundleName )
	{
		// Drops spaces and lowercases, e.g. "Basic Bundle" becomes "basicbundle", which is the
		// form the product identifiers end with.
		return bundleName.Replace( " ", string.Empty ).ToLower();
	}

	public static bool IsCharacterUnlocked( int cID )
	{
		return UnlockedCharacters.Contains( cID );
	}

	/// <summary>
	/// Bundle products carry the formatted bundle name as their last dot-separated segment. Test
	/// products unlock "basicbundle".
	/// </summary>
	private static void characterBundlePurchased( StoreKitTransaction transaction )
	{
		if( transaction.productIdentifier.StartsWith( "com.cyrorex.dictator.characterbundle." ) )
		{
			string[] split = transaction.productIdentifier.Split( new char[] { '.' } );
			UnlockCharacterBundle( split[split.Length - 1] );
		}
		else if( transaction.productIdentifier.StartsWith( "android.test." ) )
		{
			UnlockCharacterBundle( "basicbundle" );
		}
	}
	private static void requestCharacterBundleList()
	{
		StoreManager.RequestProductList( new string[] { "com.cyrorex.dictator.characterbundle.basicbundle" } );
	}
	/// <summary>
	/// Turns each product into a "currency price" string, such as "USD 0.99", and stores it on the
	/// bundle whose formatted name matches the identifier's last segment.
	/// </summary>
	private static void characterBundleListReceived( List<StoreKitProduct> products )
	{
		for( int i = 0; i < products.Count; i++ )
		{
			string pp = products[i].currencyCode + " " + products[i].price;

			string[] split = products[i].productIdentifier.Split( new char[] { '.' } );
			string bundleName = split[split.Length - 1];

			for( int j = 0; j < instance.characterBundles.Length; j++ )
			{
				if( formatBundleName( instance.characterBundles[j].bundleName ) == bundleName )
				{
					instance.characterBundles[j].bundlePrice = pp;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Reports the rank to any signed-in score service, then writes everything to PlayerPrefs.
	/// Unlocked characters are stored comma-terminated, so [0, 2] becomes "0,2,". Demo timers are
	/// split into comma-terminated keys and '|'-terminated values in the same order.
	/// </summary>
	public static void SaveStats()
	{
		if( GameCenterManager.IsAuthenticated )
		{
			GameCenterManager.ReportScore( "rank", Rank );
		}

		if( KongregateManager.IsAuthenticated )
		{
			KongregateManager.Submit( "rank", Rank );
		}

		// The presence of this key is how LoadStats tells that a save exists. LoadStats reads it
		// back with DateTime.Parse to measure the time away.
		PlayerPrefs.SetString( "timestamp", DateTime.UtcNow.ToString() );
		PlayerPrefs.SetString( "uid", UniqueID );
		PlayerPrefs.SetInt( "xp", ExperiencePoints );
		PlayerPrefs.SetInt( "rank", Rank );

		var sdata = string.Empty;

		if( UnlockedCharacters != null )
			for( int i = 0; i < UnlockedCharacters.Count; i++ )
				sdata += UnlockedCharacters[i].ToString() + ",";

		Logger.Log( "Saving characters: " + sdata );

		PlayerPrefs.SetString( "characters", sdata );

		sdata = string.Empty;
		var tdata = string.Empty;

		if( DemoCharacterTimers != null )
		{
			var keys = new List<int>( DemoCharacterTimers.Keys );
			var vals = new List<float>( DemoCharacterTimers.Values );

			for( int i = 0; i < keys.Count; i++ )
			{
				sdata += keys[i].ToString() + ",";
				tdata += vals[i].ToString() + "|";
			}
		}

		PlayerPrefs.SetString( "charactersUlock", sdata );
		PlayerPrefs.SetString( "timestampsUlock", tdata );
	}

	public static bool LoadStats()
	{
		Logger.Log( "Starting to load player data.." );

		// Without a save, setDefaultValues writes one and calls LoadStats itself; this call then
		// carries on and reloads from that fresh save.
		if( !PlayerPrefs.HasKey( "timestamp" ) )
			setDefaultValues();

		UnlockedCharacters = new List<int>();
		DemoCharacterTimers = new Dictionary<int, float>();

		Logger.Log( "Calculating timestamp delta.." );
		var tstamp = DateTime.UtcNow;
		var prevtstamp = DateTime.Parse( PlayerPrefs.GetString( "timestamp" ) );
		var ts = ( tstamp - prevtstamp );
		// Uses only the Hours, Minutes and Seconds parts, so whole days are dropped: 1 day and 2
		// hours counts as 7200 seconds.
		var sessname = ts.Hours * 3600.0f + ts.Minutes * 60.0f + ts.Seconds;

		Logger.Log( "Reading player stats from file" );
		UniqueID = PlayerPrefs.GetString( "uid" );
		ExperiencePoints = PlayerPrefs.GetInt( "xp" );
		Rank = PlayerPrefs.GetInt( "rank" );

		Logger.Log( "starting with the arrays.." );
		// The trailing comma leaves an empty last entry, which fails Convert.ToInt32 and is
		// skipped by the empty catch.
		var arrUnlockedCharacters = PlayerPrefs.GetString( "characters" ).Split( new char[] { ',' } );
		Logger.Log( "unlockedchars read" );
		for( int i = 0; i < arrUnlockedCharacters.Length; i++ ) try
			{
				UnlockedCharacters.Add( Convert.ToInt32( arrUnlockedCharacters[i] ) );
			}
			catch
			{
			}

		//Check if limited characters exist (ie. we want to read them)
		var arrLimitedCharacters = new string[0];
		var limitedCharactersData = PlayerPrefs.GetString( "charactersUlock" );
		if( !string.IsNullOrEmpty( limitedCharactersData ) )
			arrLimitedCharacters = limitedCharactersData.Split( new char[] { ',' } );
		Logger.Log( "limitedunlockedchars read" );

		//Check if character expiry timers exists
		var arrTimers = new string[0];
		limitedCharactersData = PlayerPrefs.GetString( "timestampsUlock" );
		if( !string.IsNullOrEmpty( limitedCharactersData ) )
			arrTimers = limitedCharactersData.Split( new char[] { '|' } );
		Logger.Log( "arrays read, starting to calculate time differences per entry.." );

		var arrTimeDeltas = new float[0];
		if( arrTimers.Length > 0 )
		{
			arrTimeDeltas = new float[arrTimers.Length];

			for( int i = 0; i < arrTimeDeltas.Length; i++ )
				arrTimeDeltas[i] = Mathf.Clamp( (float)( float.Parse( arrTimers[i] ) - sessname ), 0.0f, float.MaxValue );

			Debug.Log( "Time limiters calculated ok!" );
		}

		Logger.Log( "starting to populate limited characters array" );

		Logger.Log( arrLimitedCharacters.Length + " limited unlocked characters found" );

		if( arrLimitedCharacters.Length > 0 )
		{
			for( int i = 0; i < arrUnlockedCharacters.Length; i++ )
				UnlockedCharacters.Add( int.Parse( arrUnlockedCharacters[i] ) );
			for( int i = 0; i < arrLimitedCharacters.Length; i++ )
				DemoCharacterTimers.Add( int.Parse( arrLimitedCharacters[i] ), arrTimeDeltas[i] );
		}

		return true;
	}

	/// <summary>
	/// Builds a fresh profile from the inspector's default characters. It saves it, which also
	/// writes the timestamp, and then reloads it.
	/// </summary>
	private static void setDefaultValues()
	{
		Logger.Log( "Save not found. Using default values" );
		ExperiencePoints = 0;
		Rank = 0;

		UnlockedCharacters = new List<int>();

		for( int i = 0; i < instance.defaultCharacters.Length; i++ )
			UnlockedCharacters.Add((int)instance.defaultCharacters[i] );

		DemoCharacterTimers = new Dictionary<int, float>();

		SaveStats();
		LoadStats();
	}
}
