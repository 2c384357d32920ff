/*
 * Plays short matches in the dojo arena against the AI or a second player and checks scores,
 * captions, experience points and scene changes. Each test gets its match from arena(), which
 * boots, sets GameController's static match settings and loads the loading screen before entering
 * the arena. Frames then advance through Engine.Step and the Scenes helpers, and game-over buttons
 * are pressed with Scenes.Tap. Results are read from static members such as GameController.Scores
 * and PlayerData.ExperiencePoints.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests
{
	/// <summary>A quick match: Boxer (player 0, on the joypad) against Wrestler (the AI).</summary>
	static GameController arena( int roundCount = 3, int aiDifficulty = 0, bool twoPlayers = false )
	{
		Scenes.Boot();
		Engine.Step();
		// The settings are in place before LoadLevel. With twoPlayers false, EnableAI is {false,
		// true}, so player 1 is the AI.
		GameController.RoundCount = roundCount;
		GameController.AIDifficulty = aiDifficulty;
		GameController.Players = new[] { 0, 1 };
		GameController.EnableAI = new[] { false, !twoPlayers };
		GameController.Arena = LoadingScreen.SceneToBeLoaded = "dojo";
		Application.LoadLevel( "loadingScreen" );
		Scenes.EnterArena();
		return Scenes.Find<GameController>();
	}

	[Fact]
	public void KnockoutsWonWithTheJoypadContinueThenRematch()
	{
		GameController game = arena( 2 );
		// The game-over screen's buttons stay hidden and do nothing during the round.
		Scenes.Tap( Scenes.Find<GameOverController>().continueButton );
		Assert.Null( Scenes.Find<LoadingScreen>() );
		Scenes.Fight();
		// With a round count of 2, this single win leaves the match going, so the button below
		// reads CONTINUE.
		Assert.Equal( new[] { 1, 0 }, GameController.Scores );
		Assert.Equal( new[] { 1, 0 }, GameController.Knockouts );
		Assert.Equal( new[] { 1, 0 }, GameController.FastFinishes );
		Assert.Equal( "Wrestler", game.healthViews[1].nameText.text );
		Assert.True( game.healthViews[1].healthBar.currentValue < 50f );
		Assert.StartsWith( "0:5", Scenes.Find<GameTimerController>().GetComponent<tk2dTextMesh>().text );
		Engine.Step();
		// After one round won, only the first gem has turned to player 0's colour.
		tk2dSprite[] gems = game.healthViews[0].GetComponentsInChildren<tk2dSprite>();
		Assert.Equal( GameController.RagDolls[0].BoxModelColor, gems[0].color );
		Assert.Equal( Color.white, gems[1].color );

		GameOverController over = Scenes.Find<GameOverController>();
		Assert.Equal( "Boxer is victorious!", over.mainCaption.text );
		Assert.Equal( "CONTINUE", over.continueButton.Caption );
		Scenes.Tap( over.continueButton );
		// Each of the three caption lines counts 1, matching the 3 experience points.
		Assert.Equal( "1 ROUNDS WON\n+1x KNOCKOUTS\n+1x SUPERFAST FINISH", over.winPointsCaption.text );
		Assert.Equal( 3, PlayerData.ExperiencePoints );

		Scenes.EnterArena();
		Assert.Equal( 100f, GameController.RagDolls[1].health );
		Scenes.Fight();
		// The second fight ends the two-round match, so the button now offers a rematch, which
		// resets the scores to zero.
		Assert.True( GameController.MatchHasEnded );
		over = Scenes.Find<GameOverController>();
		Assert.Equal( "REMATCH", over.continueButton.Caption );
		Scenes.Tap( over.continueButton );
		Scenes.EnterArena();
		Assert.Equal( new[] { 0, 0 }, GameController.Scores );
		Assert.False( GameController.RoundHasEnded );
	}

	[Fact]
	public void ATwoPlayerMatchAwardsNoXPEvenWhenRematchedBeforeTheTallyEnds()
	{
		// twoPlayers gives EnableAI {false, false}. The button is tapped one frame after the
		// fight, and the experience total stays 0.
		arena( 1, 0, true );
		Scenes.Fight();
		Engine.Step();
		GameOverController over = Scenes.Find<GameOverController>();
		Assert.Equal( "Boxer is victorious!", over.mainCaption.text );
		Scenes.Tap( over.continueButton );
		Assert.Equal( "loadingScreen", Application.loadedLevelName );
		Assert.Equal( 0, PlayerData.ExperiencePoints );
	}

	[Fact]
	public void WhenTheClockRunsOutTheFighterWithLessHealthLoses()
	{
		arena( 3, 100 );
		// With almost no time left and player 0 at 40 health, the round ends on time: player 1
		// scores and no knockout is counted.
		GameController.TimeLeft = 0.1f;
		GameController.RagDolls[0].health = 40f;
		Assert.True( Scenes.StepUntil( () => GameController.RoundHasEnded ) );
		Assert.Equal( new[] { 0, 1 }, GameController.Scores );
		Assert.Equal( new[] { 0, 0 }, GameController.Knockouts );
		Assert.Equal( "Boxer has been defeated!", Scenes.Find<GameOverController>().mainCaption.text );
		// Once the round has ended, the AI steers no more.
		Vector3 head = GameController.RagDolls[1].head.position;
		Engine.Step();
		Engine.Step();
		Assert.Equal( head, GameController.RagDolls[1].head.position );
	}

	[Fact]
	public void TheAIClosesInAndDoesDamage()
	{
		GameController game = arena( 3, 100 );
		// With player 1 on the AI, its joypad object is inactive.
		Assert.False( game.joypads[1].gameObject.active );
		Assert.True( Scenes.StepUntil( () => GameController.RagDolls[0].health < 90f ) );
		Assert.True( Vector3.Distance( GameController.RagDolls[0].head.position, GameController.RagDolls[1].head.position ) < 100f );
	}

	[Fact]
	public void AfterTheMatchTheGameOverScreenTweetsAndExitsToTheMenu()
	{
		arena( 1 );
		Scenes.Fight();
		ButtonController[] buttons = Scenes.Find<GameOverController>().GetComponentsInChildren<ButtonController>();
		Scenes.Tap( buttons.First( b => b.Command == "tweet" ) );
		Assert.StartsWith( "Boxer dictated Wrestler in #", TwitterManager.LastTweet );
		Scenes.Tap( buttons.First( b => b.Command == "exitToMenu" ) );
		Assert.Equal( "mainMenu", Application.loadedLevelName );
		Assert.Equal( 3, PlayerData.ExperiencePoints );
	}
}
