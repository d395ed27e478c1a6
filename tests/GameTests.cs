/*
 * Drives the game through Player.Play with typed commands and checks the screen lines it returns,
 * the console output and the saved preferences. The constructor captures the console, sets
 * timeScale back to 1, clears PlayerPrefs and reopens the splash. Scene, Time, Input and
 * PlayerPrefs are static, so without that reset one test's state would carry into the next. The
 * helpers place the ball by hand and run short waits, so a brick hit or a bounce can be forced
 * without playing a rally.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	readonly	StringWriter	output								= new StringWriter();

	public GameTests ()
	{
		Console.SetOut(output);
		Time.timeScale												= 1;
		PlayerPrefs.DeleteAll();
		Player.Open();
	}

	static string Play (params string[] commands)
	{
		// Runs the commands in order and keeps only the last screen.
		return commands.Aggregate("", (screen, command) => Player.Play(command));
	}

	static void Playing ()
	{
		// Three seconds of splash open PingPong, the click starts play, and then 1.3 seconds pass.
		Play("wait 3", "click", "wait 1.3");
	}

	static Rigidbody Ball (float x, float y, float xVelocity, float yVelocity)
	{
		Rigidbody ball												= GameObject.Find("BallPP").rigidbody;
		ball.transform.position										= new Vector3(x, y, 0);
		ball.velocity												= new Vector3(xVelocity, yVelocity, 0);
		return ball;
	}

	static string Hit (float x, float y)
	{
		// The ball starts at (x, y) moving 1 unit a second toward the row on its side, upward for
		// positive y, and then 18 frames run.
		Ball(x, y, 0, Math.Sign(y));
		return Play("wait 0.3");
	}

	static string ClearRow (float y, string bricks, string score, int worth, ref int total)
	{
		string screen												= null;
		for (int brick = 0; brick < 5; brick++)
		{
			screen													= Hit(3 * brick - 6, y);
			total													+= worth;
			Assert.Contains(score + total + " |", screen);
			// The brick counts fall 4, 3, 2, 1, and after the fifth brick the row is back at 5.
			Assert.Contains(bricks + (brick < 4 ? 4 - brick : 5), screen);
		}
		return screen;
	}

	[Fact]
	public void SplashOpensPingPongAfterThreeSecondsOrAtOnceOnItsButton ()
	{
		Assert.StartsWith("SplashScreen", Play("wait 2.9"));
		Assert.StartsWith("PingPong | CLICK TO START", Play("wait 0.1"));
		Player.Open();
		// Mouse x 10 maps to (10 - 240) * 0.0375 ≈ -8.6, outside the button's 3-unit half-width,
		// so the splash stays.
		Assert.StartsWith("SplashScreen", Play("mouse 10 293", "click"));
		Assert.StartsWith("PingPong | CLICK TO START", Play("mouse 240 293", "click"));
	}

	[Fact]
	public void ClickOnTheFieldStartsPlayAndSpaceEscapeMenuPauseAndResume ()
	{
		Play("wait 3");
		// y 795 maps to about 14.8, beyond every box, since the background and walls end at ±14.
		Assert.StartsWith("PingPong | CLICK TO START", Play("mouse 240 795", "click"));
		Assert.Equal(0, Time.timeScale);
		Assert.DoesNotContain("CLICK", Play("mouse 240 400", "click"));
		Assert.Equal(1, Time.timeScale);
		Assert.StartsWith("PingPong | CLICK TO RESUME", Play("key Space"));
		Assert.DoesNotContain("CLICK", Play("key Escape"));
		Assert.StartsWith("PingPong | CLICK TO RESUME", Play("key Menu"));
	}

	[Fact]
	public void UserPaddleFollowsTheMouseAndTiltsOnlyWhilePlaying ()
	{
		Play("wait 3", "mouse 400 400");
		Assert.Contains("paddleMain 0.0,-9.0 tilt 0 |", Play("hold LeftArrow 0.5"));
		Assert.Contains("paddleMain 6.0,-9.0 tilt 0 |", Play("click"));
		Assert.Contains("paddleMain -3.0,-9.0 tilt 50 |", Play("mouse 160 400", "hold LeftArrow 0.5"));
	}

	[Fact]
	public void ComputerPaddleFollowsARisingBallCentresOnAFallingOneAndStepsAsidePast8_8 ()
	{
		Playing();
		Transform paddle											= GameObject.Find("paddleComp").transform;
		Ball(5, 0, 0, 2);
		Play("wait 1");
		float followed												= paddle.position.x;
		Assert.InRange(followed, 4, 5);
		Ball(5, 0, 0, -2);
		Play("wait 0.2");
		Assert.Equal(followed - 1.8f, paddle.position.x, 3);
		Ball(5, 10, 0, 0);
		Play("wait 2");
		Assert.Equal(-9, paddle.position.x);
	}

	[Fact]
	public void BrickHitsScoreLeaveASplashGoneASecondLaterAndThePaddleSoundsTheBall ()
	{
		Playing();
		string screen												= Hit(-6, 11.3f);
		Assert.Contains("You: 10 |", screen);
		Assert.Contains("| splash", screen);
		Assert.DoesNotContain("splash", Play("wait 0.8"));
		Assert.Contains("Computer: 10 |", Hit(-6, -11.3f));
		Ball(0, -8.6f, 0, -1);
		Play("wait 0.1");
		// The user paddle spans y -9.2 to -8.8, so the ball at -8.6 moving down meets it within
		// these 6 frames.
		Assert.Matches("sound ballSound([1-9]|1[01])\n", output.ToString());
	}

	[Fact]
	public void KeyTRaisesTheSpeedAndRelaunchesTheBallFaster ()
	{
		Playing();
		string screen												= Play("key T");
		Assert.Contains("BallPP 0.0,0.0", screen);
		Assert.Contains("Speed: 2 | Speed: 2 |", screen);
		Assert.Equal(0.38f, PaddleComp.paddleSmoothTime, 3);
		Assert.DoesNotContain("Speed: 2 | Speed: 2", Play("wait 2"));
		Assert.Equal(new Vector3(10, 10, 0), GameObject.Find("BallPP").rigidbody.velocity);
	}

	[Fact]
	public void KeyULosesALifeAndRelaunchesTheBall ()
	{
		Playing();
		string screen												= Play("key U");
		Assert.Contains("BallPP 0.0,0.0", screen);
		Assert.Contains("Lives: 4 | Speed: 1 | Lives: 4 |", screen);
		Assert.Contains("Lives: 4 | Speed: 1 | paddleMain", Play("wait 2"));
		Assert.Equal(new Vector3(8, 8, 0), GameObject.Find("BallPP").rigidbody.velocity);
	}

	[Fact]
	public void ClearingTheComputersRowTwelveTimesClimbsTheLevelTableToYouWinAndANewGame ()
	{
		float[] smoothTimes											= { 0.38f, 0.26f, 0.24f, 0.22f, 0.2f, 0.18f, 0.16f, 0.14f, 0.12f, 0.1f, 0.08f };
		int score													= 0;
		Playing();
		for (int level = 1; level < 12; level++)
		{
			Assert.Contains("Speed: " + (level + 1) + " | Speed: " + (level + 1), ClearRow(11.3f, "bricks computer ", "You: ", 10 * level, ref score));
			Assert.Equal(smoothTimes[level - 1], PaddleComp.paddleSmoothTime, 3);
			Play("wait 2.1");
		}
		Assert.Contains("You Win", ClearRow(11.3f, "bricks computer ", "You: ", 120, ref score));
		// 3900 = 5 bricks × 10 × (1 + … + 11) = 3300 for the eleven levels, plus 5 × 120 = 600 for
		// the last row.
		Assert.Equal("PPGameOver | 3900 | High Score: 3900 | You Win | PingPong", Play("wait 2"));
		Assert.StartsWith("PingPong | CLICK TO START", Play("mouse 240 293", "click"));
	}

	[Fact]
	public void ClearingTheUsersRowFiveTimesCountsLivesDownToYouLose ()
	{
		int score													= 0;
		// A preset high score of 50 must stay, since this game ends at 0.
		PlayerPrefs.SetInt("highScorePP", 50);
		Playing();
		for (int lives = 4; lives > 0; lives--)
		{
			Assert.Contains("Lives: " + lives + " | Speed: 1 | Lives: " + lives, ClearRow(-11.3f, " you ", "Computer: ", 10, ref score));
			Play("wait 2.1");
		}
		Assert.Contains("You Lose", ClearRow(-11.3f, " you ", "Computer: ", 10, ref score));
		Assert.Equal("PPGameOver | 0 | High Score: 50 | You Lose | PingPong", Play("wait 2"));
	}

	[Fact]
	public void BallOutsideTheFieldIsBroughtBackToTheCentreAndRelaunched ()
	{
		Playing();
		Ball(7, 13.5f, 0, 0);
		Assert.Contains("BallPP 7.0,13.5", Play("wait 4"));
		foreach (Vector3 outside in new[] { new Vector3(9.6f, 0, 0), new Vector3(-9.6f, 0, 0), new Vector3(0, 14.5f, 0), new Vector3(0, -14.5f, 0) })
		{
			Ball(outside.x, outside.y, 0, 0);
			Assert.Contains("BallPP 0.0,0.0", Play("wait 2"));
			Assert.DoesNotContain("BallPP 0.0,0.0", Play("wait 2"));
		}
	}

	[Fact]
	public void BallSpeedsUpByItselfOnlyInsideItsLimitsAndFurtherWhileUpArrowIsHeld ()
	{
		Playing();
		Play("wait 7");
		// Each row gives the start x and y velocity, then the x and y expected after 0.4 seconds.
		float[][] speeds											= { new[] { 2, 1, 2.205f, 1.21551f }, new[] { -2, -5, -2.205f, -5.5125f }, new[] { 2, 5, 2.205f, 5.5125f }, new[] { 9, 1, 9, 1.1025f }, new[] { -9, -1, -9, -1.1025f }, new[] { 2f, 9, 2, 9 }, new[] { 2f, -9, 2, -9 } };
		foreach (float[] speed in speeds)
		{
			Rigidbody ball											= Ball(0, 0, speed[0], speed[1]);
			Play("wait 0.4");
			Assert.Equal(speed[2], ball.velocity.x, 3);
			Assert.Equal(speed[3], ball.velocity.y, 3);
		}
		Ball(0, 0, 9, 5);
		Play("hold UpArrow 0.2");
		// 0.2 seconds is 12 frames, so the expected x is 9 × 1.005^12.
		Assert.Equal(9 * Math.Pow(1.005, 12), GameObject.Find("BallPP").rigidbody.velocity.x, 3);
	}

	[Fact]
	public void HighScoreIsSubmittedKeptOnlyWhenHigherAndShownOnTheNextGame ()
	{
		Playing();
		Hit(-6, 11.3f);
		Ball(0, 0, 0, 0);
		Play("wait 18.5");
		Assert.Contains("kongregate.stats.submit PingPongV1.0HighScore 10\n", output.ToString());
		Assert.Equal(10, PlayerPrefs.GetInt("highScorePP"));
		// A stored 40, above this game's 10, must still be there after 30 more seconds.
		PlayerPrefs.SetInt("highScorePP", 40);
		Play("wait 30");
		Assert.Equal(40, PlayerPrefs.GetInt("highScorePP"));
		Player.Open();
		// Reopening the splash keeps PlayerPrefs, so the next game shows 40.
		Assert.Contains("High Score: 40 |", Play("wait 3"));
	}
}
