using UnityEngine;
using System.IO;

public class GameData : MonoBehaviour {
	
	
	
	public static bool GoreEnabled { get; set; }
	public static float EffectsVolume { get; set; }
	
	
	private static string saveDataPath;

	public class MessageArguments {
		public object[] args;
	}
	
	
	
	/// <summary>
	/// Called by message with a boxed number. Any value that Convert.ToInt32 accepts works, such as
	/// a string like "3".
	/// </summary>
	public void SetMatchRoundCount (object count) {
		GameController.RoundCount = System.Convert.ToInt32( count );
	}
	
	/// <summary>
	/// The caller must pass an args array with at least one slot. The result is written into slot
	/// 0.
	/// </summary>
	public void GetMatchRoundCount (MessageArguments mArgs) {
		mArgs.args[0] = GameController.RoundCount;
	}
	
	
	
	// Use this for initialization
	void Start () {
		// The file keeps one value per line, volume first, then gore. SaveSettings must write in
		// this same order.
		saveDataPath = Application.persistentDataPath + "/settings.dat";
		if(File.Exists(saveDataPath)) {
			Debug.Log("Reading savedata from " + saveDataPath);
			using( StreamReader sr = new StreamReader(saveDataPath) ) {
				
				// This throws if a line is missing or does not parse, for example a file cut short.
				// The reader is closed all the same.
				EffectsVolume = System.Convert.ToSingle( sr.ReadLine() );
				GoreEnabled = System.Convert.ToBoolean( sr.ReadLine() );
				
			}
		}
		else {
			// These defaults apply only when no settings file exists yet.
			GoreEnabled = true;
			EffectsVolume = 0.5f;
		}
	
		Logger.Log ("GameData Start");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void SetGore () {
		GoreEnabled = !GoreEnabled;
	}
	
	/// <summary>
	/// The caller passes a MessageArguments with at least one slot, and the gore flag is returned
	/// in slot 0.
	/// </summary>
	void GetGore (object args) {
		MessageArguments nargs = (MessageArguments)args;
		nargs.args[0] = GoreEnabled;
	}
	
	
	void SetVolume (object val) {
		EffectsVolume = System.Convert.ToSingle( val );
	}
	
	/// <summary>
	/// Saves the settings and then leaves for the main menu, so this is only called from the
	/// settings screen.
	/// </summary>
	void SaveSettings() {
		StreamWriter sw = new StreamWriter(saveDataPath);
		sw.WriteLine(EffectsVolume);
		sw.WriteLine(GoreEnabled);
		sw.Flush();
		sw.Close();
		Debug.Log("Settings saved as " + saveDataPath);
		Application.LoadLevel("mainMenu");
	}
	
	void GetVolume (object args) {
		MessageArguments nargs = (MessageArguments)args;
		nargs.args[0] = EffectsVolume;
	}
	
	
}
