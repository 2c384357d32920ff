// The start: plays the engine's part for one quick match against the computer. It loads the
// character screen and plays frame by frame with touches until the match ends.
using System;
using System.Threading;
using UnityEngine;

static class Program
{
	/// <summary>
	/// The scene name last printed; ShowScene prints only when the loaded level differs from it.
	/// </summary>
	static string scene;

	static void ShowScene()
	{
		if( Application.loadedLevelName != scene )
			Console.WriteLine( "scene: " + ( scene = Application.loadedLevelName ) );
	}

	static int Main()
	{
		Scenes.Boot();
		Application.LoadLevel( "quickMatchCharacterSelection" );
		// LoadLevel takes effect at the end of the next Step, which also builds the scene, so two
		// frames are ample.
		Scenes.StepUntil( () => Scenes.Find<QuickMatchCharacterScreen>() != null, 2 );
		ShowScene();
		QuickMatchCharacterScreen screen = Scenes.Find<QuickMatchCharacterScreen>();
		// Player 1's slider button sends the slider "step" with "1", which moves its fighter one
		// id along.
		Scenes.Tap( screen.player1Character.GetComponentInChildren<ButtonController>() );
		Scenes.Tap( screen.continueButton );

		// With RoundCount 3 from Boot, every round has one winner and the match ends by the fifth
		// round at most, so reaching ten rounds means the match is stuck.
		for( int round = 1; round <= 10 && !GameController.MatchHasEnded; round++ )
		{
			string versus = Scenes.EnterArena();
			ShowScene();
			Console.WriteLine( "arena " + GameController.Arena + ": " + versus.Replace( '\n', ' ' ) );

			GameTimerController clock = Scenes.Find<GameTimerController>();
			Scenes.Fight( frame =>
			{
				// Each Step lasts 1/60 s, so this prints once per game second.
				if( frame % 60 == 0 )
					Console.WriteLine( string.Format( "{0} {1:0} - {2:0} {3}   {4}", GameController.RagDolls[0].CharacterName, GameController.RagDolls[0].health, GameController.RagDolls[1].health, GameController.RagDolls[1].CharacterName, clock.GetComponent<tk2dTextMesh>().text ) );
			} );

			GameOverController over = Scenes.Find<GameOverController>();
			Console.WriteLine( "round " + round + ": " + over.mainCaption.text );
			// On a round that did not end the match, the continue button leads to the next round,
			// which EnterArena waits for.
			if( !GameController.MatchHasEnded )
			{
				Console.WriteLine( "tap " + over.continueButton.Caption );
				Scenes.Tap( over.continueButton );
			}
			else
			{
				// The tally counts in wall-clock time.
				Scenes.StepUntil( () => { Thread.Sleep( 50 ); return over.winPointsCaption.text.Contains( "SUPERFAST" ); }, 100 );
				Console.WriteLine( over.winPointsCaption.text + "\nXP: " + over.xpGainedCaption.text + "\n" + over.continueButton.Caption );
			}
		}
		if( !GameController.MatchHasEnded )
		{
			Console.WriteLine( "The match did not end." );
			return 1;
		}
		return 0;
	}
}
