/*
 * Tests play a two-opponent tournament through its loading screens, fights and game-over screens.
 * A hand-built tournament button is tapped to start it with one round per match, and the AI
 * difficulty decides whether the player wins or loses.
 */
using System.Threading;
using UnityEngine;
using Xunit;

public class TournamentTests
{
	/// <summary>The tournament menu with one tournament, of a one-round match in each arena.</summary>
	static void tournamentMenu( int aiDifficulty )
	{
		Scenes.Boot();
		Engine.Step();
		GameController.RoundCount = 1;
		GameController.AIDifficulty = aiDifficulty;
		// The button is built in code with a fixed reward, quote, opponents and arenas, so every
		// check can name them.
		TournamentButton cup = new GameObject( "Cup" ).AddComponent<TournamentButton>();
		cup.tournamentName = "Cup";
		cup.xpReward = 5;
		cup.loadingQuote = "Only one leaves.";
		cup.opponents = new[] { CharacterNames.Wrestler, CharacterNames.Fencer };
		cup.arenas = Scenes.Arenas;
		Scenes.Camera();
		Scenes.Tap( Scenes.Button( cup.transform, 0f, 0f, cup.gameObject, "startTournament" ) );
	}

	[Fact]
	public void AWonTournamentLeadsThroughEachOpponentAndIsCleared()
	{
		// At AI difficulty 0 the player wins each fight.
		tournamentMenu( 0 );
		Scenes.StepUntil( () => Scenes.Find<LoadingScreen>() != null && Scenes.Find<GameController>() != null );
		Assert.Equal( "Only one leaves.", Scenes.Find<LoadingScreen>().screenTip.text );
		Scenes.EnterArena();
		Scenes.Fight();
		GameOverController over = Scenes.Find<GameOverController>();
		Assert.Equal( "CONTINUE", over.continueButton.Caption );
		Scenes.Tap( over.continueButton );
		// After the first win the caption names no tournament reward, since an opponent is still
		// left.
		Assert.DoesNotContain( "TOURNAMENT", over.winPointsCaption.text );

		// The second match faces the second opponent in the second arena.
		Assert.Equal( "FENCER vs WRESTLER", Scenes.EnterArena().Split( '\n' )[1] );
		Assert.Equal( "harbour", GameController.Arena );
		Scenes.Fight();
		over = Scenes.Find<GameOverController>();
		Scenes.Tap( over.continueButton );
		// Clearing the last opponent adds the 5 XP reward, returns to the tournament menu and ends
		// the tournament.
		Assert.EndsWith( "\n+5 FOR THE TOURNAMENT", over.winPointsCaption.text );
		Assert.Equal( "tournamentMenu", Application.loadedLevelName );
		Assert.False( TournamentButton.TournamentActive );
		Assert.Equal( "1 of 6 tournaments won", MenuTests.StatsScreen().tournamentsCleared.text );
	}

	[Fact]
	public void ALostMatchFailsTheTournamentAndRetryStartsItAgain()
	{
		// At AI difficulty 100 the player loses. The wait is capped at 1800 steps so a match that
		// never ends fails the test.
		tournamentMenu( 100 );
		Scenes.EnterArena();
		Assert.True( Scenes.StepUntil( () => GameController.RoundHasEnded, 1800 ) );
		GameOverController over = Scenes.Find<GameOverController>();
		// Each of the three steps left is counted on a frame 0.4 s after the last step; here a
		// frame comes a whole second after the one before.
		for( int i = 0; i < 3; i++ )
		{
			Thread.Sleep( 1000 );
			Engine.Step();
		}
		Assert.EndsWith( "TOURNAMENT FAILED!", over.winPointsCaption.text );
		Assert.Equal( "RETRY", over.continueButton.Caption );

		// Retry starts over with the first opponent in the first arena.
		Scenes.Tap( over.continueButton );
		Assert.Equal( "loadingScreen", Application.loadedLevelName );
		Assert.Equal( (int)CharacterNames.Wrestler, GameController.Players[1] );
		Assert.Equal( "dojo", GameController.Arena );
	}
}
