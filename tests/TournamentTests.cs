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
		tournamentMenu( 0 );
		Scenes.StepUntil( () => Scenes.Find<LoadingScreen>() != null && Scenes.Find<GameController>() != null );
		Assert.Equal( "Only one leaves.", Scenes.Find<LoadingScreen>().screenTip.text );
		Scenes.EnterArena();
		Scenes.Fight();
		GameOverController over = Scenes.Find<GameOverController>();
		Assert.Equal( "CONTINUE", over.continueButton.Caption );
		Scenes.Tap( over.continueButton );

		Assert.Equal( "FENCER vs WRESTLER", Scenes.EnterArena().Split( '\n' )[1] );
		Assert.Equal( "harbour", GameController.Arena );
		Scenes.Fight();
		over = Scenes.Find<GameOverController>();
		Scenes.Tap( over.continueButton );
		Assert.EndsWith( "\n+5 FOR THE TOURNAMENT", over.winPointsCaption.text );
		Assert.Equal( "tournamentMenu", Application.loadedLevelName );
		Assert.False( TournamentButton.TournamentActive );
		Assert.Equal( 1, TournamentData.GetClearedTournaments() );
	}

	[Fact]
	public void ALostMatchFailsTheTournamentAndRetryStartsItAgain()
	{
		tournamentMenu( 100 );
		Scenes.EnterArena();
		Assert.True( Scenes.StepUntil( () => GameController.RoundHasEnded, 1800 ) );
		GameOverController over = Scenes.Find<GameOverController>();
		Assert.True( Scenes.StepUntil( () => { Thread.Sleep( 20 ); return over.winPointsCaption.text.EndsWith( "TOURNAMENT FAILED!" ); }, 200 ) );
		Assert.Equal( "RETRY", over.continueButton.Caption );

		Scenes.Tap( over.continueButton );
		Assert.Equal( "loadingScreen", Application.loadedLevelName );
		Assert.Equal( (int)CharacterNames.Wrestler, GameController.Players[1] );
		Assert.Equal( "dojo", GameController.Arena );
	}
}
