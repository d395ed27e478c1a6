/*
 * Drives a brick-breaking pong ball: it launches the ball, scores a point value per brick it
 * destroys, and advances a speed level or takes a life whenever one side's row of bricks is
 * emptied. Start sets the state and schedules four repeating timers that recentre a stray ball,
 * nudge slow velocities upward and save the high score. Brick hits go through OnCollisionEnter,
 * then a delayed tag search (NoMoreCompBricks or NoMoreUserBricks), then the CountCompLives or
 * CountUserLives coroutine, which relaunches the ball through AddForceToBall or ends the game
 * through GameOver. Both counters only ever increase, and the level constants in CountCompLives
 * are all derived from compLivesCounter.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BallPP : MonoBehaviour
{
	private int scoreComp;
	/// <summary>
	/// Points the computer earns per user brick; CountCompLives keeps it equal to
	/// scoreUserIncreaseVal at 10 times the displayed speed level.
	/// </summary>
	private int scoreCompIncreaseVal;
	private int scoreUser;
	private int scoreUserIncreaseVal;
	/// <summary>
	/// Number of times the user's brick row has been emptied; the fifth time ends the game as a
	/// loss.
	/// </summary>
	private int userLivesCounter;
	/// <summary>
	/// Number of times the computer's brick row has been emptied, which also serves as the speed
	/// level minus one; the twelfth time ends the game as a win.
	/// </summary>
	private int compLivesCounter;
	public TextMesh gameScoreComp;
	
	public TextMesh gameScoreUser;
	
	public TextMesh highScorePP;
	
	public TextMesh userLives;
	
	public TextMesh speedPP;
	
	public TextMesh speededUpText;
	
	public TextMesh userLivesText;
	
	public GameObject brickRowComp;
	
	public GameObject brickRowUser;
	
	public GameObject particles_splash;
	
	/// <summary>
	/// Filled by NoMoreCompBricks with the bricks tagged "brickComp" still in the scene.
	/// </summary>
	public GameObject[] bricksArrayComp;
	
	public GameObject[] bricksArrayUser;
	
	public AudioClip ballSound1;
	
	public AudioClip ballSound2;
	
	public AudioClip ballSound3;
	
	public AudioClip ballSound4;
	
	public AudioClip ballSound5;
	
	public AudioClip ballSound6;
	
	public AudioClip ballSound7;
	
	public AudioClip ballSound8;
	
	public AudioClip ballSound9;
	
	public AudioClip ballSound10;
	
	public AudioClip ballSound11;
	
	public AudioClip[] ballSounds;
	
	private float xVelocity;
	
	private float yVelocity;
	
	/// <summary>
	/// Per-axis limit that AccelerateBall grows the velocity toward; it always matches xVelocity
	/// and yVelocity.
	/// </summary>
	private float vel_XY_AccelerateBall;
	
	public virtual IEnumerator Start()
	{
		scoreComp = 0;
		scoreCompIncreaseVal = 10;
		scoreUser = 0;
		scoreUserIncreaseVal = 10;
		userLivesCounter = 0;
		compLivesCounter = 0;
		xVelocity = 8f;
		yVelocity = 8f;
		vel_XY_AccelerateBall = 8f;
		// Built here from the eleven separate clips so that OnCollisionEnter can choose one at
		// random by index.
		ballSounds = new AudioClip[]{ballSound1, ballSound2, ballSound3, ballSound4, ballSound5, ballSound6, ballSound7, ballSound8, ballSound9, ballSound10, ballSound11};
		// PlayerPrefs.GetInt returns 0 when the key has never been saved, so a first run shows a
		// high score of 0.
		highScorePP.text = "High Score: " + PlayerPrefs.GetInt("highScorePP");
		speedPP.text = "Speed: 1";
		gameScoreComp.text = "Computer: " + scoreComp;
		gameScoreUser.text = "You: " + scoreUser;
		// Timers begin after delays of 5, 7, 8 and 20 seconds, so none of them act while the
		// opening launch below is still waiting.
		InvokeRepeating("BringBallBack", 5, 2f);
		InvokeRepeating("AccelerateOnYAxis", 7, 0.2f);
		InvokeRepeating("AccelerateBall", 8, 0.2f);
		InvokeRepeating("SaveHighScore", 20, 30f);
		// The ball waits at the origin for 1.2 seconds in total; the speededUpText banner is moved
		// to x = 0 between 0.2 and 1.2 seconds, then sent back to x = -30 at launch.
		rigidbody.velocity = Vector3.zero;
		rigidbody.transform.position = Vector3.zero;
		yield return new WaitForSeconds(0.2f);
		speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
		yield return new WaitForSeconds(1f);
		rigidbody.velocity = new Vector3(xVelocity, yVelocity, 0);
		speededUpText.transform.position = new Vector3(-30f, speededUpText.transform.position.y, speededUpText.transform.position.z);
	}
	
	public virtual void Update()
	{
		if (Input.GetKey(KeyCode.UpArrow))
		{
			// Applied every frame while the key is held, so the increase depends on frame rate: at
			// 60 frames per second, 1.005^60 is about 1.35 times the speed after one second.
			rigidbody.velocity = rigidbody.velocity * 1.005f;
		}
		// Releasing T or U runs the same level and life counting as emptying a brick row, without
		// any bricks being hit.
		if (Input.GetKeyUp(KeyCode.T))
		{
			
			StartCoroutine(CountCompLives());
		}
		if (Input.GetKeyUp(KeyCode.U))
		{
			
			StartCoroutine(CountUserLives());
		}
	}
	
	/// <summary>
	/// Stops the ball at the origin, waits 2 seconds, then always launches it diagonally up and to
	/// the right using xVelocity and yVelocity as they are when the wait ends.
	/// </summary>
	public virtual IEnumerator AddForceToBall()
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.transform.position = Vector3.zero;
		yield return new WaitForSeconds(2f);
		rigidbody.velocity = new Vector3(xVelocity, yVelocity, 0);
	}
	
	/// <summary>
	/// Each branch follows one pattern for counter n from 1 to 11: the banner shows "Speed: n+1",
	/// brick value becomes 10(n+1), launch speed becomes 8 + 2n, and the ball is relaunched. For
	/// example, n = 3 gives "Speed: 4", 40 points, and a velocity of (14, 14).
	/// </summary>
	public virtual IEnumerator CountCompLives()
	{
		compLivesCounter = compLivesCounter + 1;
		if (compLivesCounter == 1)
		{
			speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
			speededUpText.text = "Speed: 2";
			scoreUserIncreaseVal = 20;
			scoreCompIncreaseVal = 20;
			xVelocity = 10f;
			yVelocity = 10f;
			StartCoroutine(AddForceToBall());
			// Over the eleven levels this static value falls by 0.22, 0.12, then 0.02 nine times,
			// a total reduction of 0.52.
			PaddleComp.paddleSmoothTime -= 0.22f;
			vel_XY_AccelerateBall = 10f;
			speedPP.text = "Speed: 2";
			// The 2-second pause matches the delay in AddForceToBall, so the banner is moved away
			// at about the moment the ball relaunches.
			yield return new WaitForSeconds(2f);
			speededUpText.transform.position = new Vector3(-30f, speededUpText.transform.position.y, speededUpText.transform.position.z);
		}
		else if (compLivesCounter == 2)
		{
			speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
			speededUpText.text = "Speed: 3";
			scoreUserIncreaseVal = 30;
			scoreCompIncreaseVal = 30;
			xVelocity = 12f;
			yVelocity = 12f;
			StartCoroutine(AddForceToBall());
			PaddleComp.paddleSmoothTime -= 0.12f;
			vel_XY_AccelerateBall = 12f;
			speedPP.text = "Speed: 3";
			yield return new WaitForSeconds(2f);
			speededUpText.transform.position = new Vector3(-30f, speededUpText.transform.position.y, speededUpText.transform.position.z);
		}
		else if (compLivesCounter == 3)
		{
			speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
			speededUpText.text = "Speed: 4";
			scoreUserIncreaseVal = 40;
			scoreCompIncreaseVal = 40;
			xVelocity = 14f;
			yVelocity = 14f;
			StartCoroutine(AddForceToBall());
			PaddleComp.paddleSmoothTime -= 0.02f;
			vel_XY_AccelerateBall = 14f;
			speedPP.text = "Speed: 4";
			yield return new WaitForSeconds(2f);
			speededUpText.transform.position = new Vector3(-30f, speededUpText.transform.position.y, speededUpText.transform.position.z);
		}
		else if (compLivesCounter == 4)
		{
			speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
			speededUpText.text = "Speed: 5";
			scoreUserIncreaseVal = 50;
			scoreCompIncreaseVal = 50;
			xVelocity = 16f;
			yVelocity = 16f;
			StartCoroutine(AddForceToBall());
			PaddleComp.paddleSmoothTime -= 0.02f;
			vel_XY_AccelerateBall = 16f;
			speedPP.text = "Speed: 5";
			yield return new WaitForSeconds(2f);
			speededUpText.transform.position = new Vector3(-30f, speededUpText.transform.position.y, speededUpText.transform.position.z);
		}
		else if (compLivesCounter == 5)
		{
			speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
			speededUpText.text = "Speed: 6";
			scoreUserIncreaseVal = 60;
			scoreCompIncreaseVal = 60;
			xVelocity = 18f;
			yVelocity = 18f;
			StartCoroutine(AddForceToBall());
			PaddleComp.paddleSmoothTime -= 0.02f;
			vel_XY_AccelerateBall = 18f;
			speedPP.text = "Speed: 6";
			yield return new WaitForSeconds(2f);
			speededUpText.transform.position = new Vector3(-30f, speededUpText.transform.position.y, speededUpText.transform.position.z);
		}
		else if (compLivesCounter == 6)
		{
			speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
			speededUpText.text = "Speed: 7";
			scoreUserIncreaseVal = 70;
			scoreCompIncreaseVal = 70;
			xVelocity = 20f;
			yVelocity = 20f;
			StartCoroutine(AddForceToBall());
			PaddleComp.paddleSmoothTime -= 0.02f;
			vel_XY_AccelerateBall = 20f;
			speedPP.text = "Speed: 7";
			yield return new WaitForSeconds(2f);
			speededUpText.transform.position = new Vector3(-30f, speededUpText.transform.position.y, speededUpText.transform.position.z);
		}
		else if (compLivesCounter == 7)
		{
			speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
			speededUpText.text = "Speed: 8";
			scoreUserIncreaseVal = 80;
			scoreCompIncreaseVal = 80;
			xVelocity = 22f;
			yVelocity = 22f;
			StartCoroutine(AddForceToBall());
			PaddleComp.paddleSmoothTime -= 0.02f;
			vel_XY_AccelerateBall = 22f;
			speedPP.text = "Speed: 8";
			yield return new WaitForSeconds(2f);
			speededUpText.transform.position = new Vector3(-30f, speededUpText.transform.position.y, speededUpText.transform.position.z);
		}
		else if (compLivesCounter == 8)
		{
			speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
			speededUpText.text = "Speed: 9";
			scoreUserIncreaseVal = 90;
			scoreCompIncreaseVal = 90;
			xVelocity = 24f;
			yVelocity = 24f;
			StartCoroutine(AddForceToBall());
			PaddleComp.paddleSmoothTime -= 0.02f;
			vel_XY_AccelerateBall = 24f;
			speedPP.text = "Speed: 9";
			yield return new WaitForSeconds(2f);
			speededUpText.transform.position = new Vector3(-30f, speededUpText.transform.position.y, speededUpText.transform.position.z);
		}
		else if (compLivesCounter == 9)
		{
			speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
			speededUpText.text = "Speed: 10";
			scoreUserIncreaseVal = 100;
			scoreCompIncreaseVal = 100;
			xVelocity = 26f;
			yVelocity = 26f;
			StartCoroutine(AddForceToBall());
			PaddleComp.paddleSmoothTime -= 0.02f;
			vel_XY_AccelerateBall = 26f;
			speedPP.text = "Speed: 10";
			yield return new WaitForSeconds(2f);
			speededUpText.transform.position = new Vector3(-30f, speededUpText.transform.position.y, speededUpText.transform.position.z);
		}
		else if (compLivesCounter == 10)
		{
			speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
			speededUpText.text = "Speed: 11";
			scoreUserIncreaseVal = 110;
			scoreCompIncreaseVal = 110;
			xVelocity = 28f;
			yVelocity = 28f;
			StartCoroutine(AddForceToBall());
			PaddleComp.paddleSmoothTime -= 0.02f;
			vel_XY_AccelerateBall = 28f;
			speedPP.text = "Speed: 11";
			yield return new WaitForSeconds(2f);
			speededUpText.transform.position = new Vector3(-30f, speededUpText.transform.position.y, speededUpText.transform.position.z);
		}
		else if (compLivesCounter == 11)
		{
			speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
			speededUpText.text = "Speed: 12";
			scoreUserIncreaseVal = 120;
			scoreCompIncreaseVal = 120;
			xVelocity = 30f;
			yVelocity = 30f;
			StartCoroutine(AddForceToBall());
			PaddleComp.paddleSmoothTime -= 0.02f;
			vel_XY_AccelerateBall = 30f;
			speedPP.text = "Speed: 12";
			yield return new WaitForSeconds(2f);
			speededUpText.transform.position = new Vector3(-30f, speededUpText.transform.position.y, speededUpText.transform.position.z);
		}
		else if (compLivesCounter > 11)
		{
			speededUpText.transform.position = new Vector3(0, speededUpText.transform.position.y, speededUpText.transform.position.z);
			speededUpText.text = "You Win";
			PlayerPrefs.SetString("youWinLosePP", "You Win");
			StartCoroutine(GameOver());
		}
	}
	
	/// <summary>
	/// For counter n from 1 to 4, both texts show 5 - n lives and the ball is relaunched; the fifth
	/// call records a loss, and any later calls match no branch.
	/// </summary>
	public virtual IEnumerator CountUserLives()
	{
		userLivesCounter = userLivesCounter + 1;
		if (userLivesCounter == 1)
		{
			userLivesText.transform.position = new Vector3(0, userLivesText.transform.position.y, userLivesText.transform.position.z);
			userLivesText.text = "Lives: 4";
			userLives.text = "Lives: 4";
			StartCoroutine(AddForceToBall());
			yield return new WaitForSeconds(2f);
			userLivesText.transform.position = new Vector3(-30f, userLivesText.transform.position.y, userLivesText.transform.position.z);
		}
		else if (userLivesCounter == 2)
		{
			userLivesText.transform.position = new Vector3(0, userLivesText.transform.position.y, userLivesText.transform.position.z);
			userLivesText.text = "Lives: 3";
			userLives.text = "Lives: 3";
			StartCoroutine(AddForceToBall());
			yield return new WaitForSeconds(2f);
			userLivesText.transform.position = new Vector3(-30f, userLivesText.transform.position.y, userLivesText.transform.position.z);
		}
		else if (userLivesCounter == 3)
		{
			userLivesText.transform.position = new Vector3(0, userLivesText.transform.position.y, userLivesText.transform.position.z);
			userLivesText.text = "Lives: 2";
			userLives.text = "Lives: 2";
			StartCoroutine(AddForceToBall());
			yield return new WaitForSeconds(2f);
			userLivesText.transform.position = new Vector3(-30f, userLivesText.transform.position.y, userLivesText.transform.position.z);
		}
		else if (userLivesCounter == 4)
		{
			userLivesText.transform.position = new Vector3(0, userLivesText.transform.position.y, userLivesText.transform.position.z);
			userLivesText.text = "Lives: 1";
			userLives.text = "Lives: 1";
			StartCoroutine(AddForceToBall());
			yield return new WaitForSeconds(2f);
			userLivesText.transform.position = new Vector3(-30f, userLivesText.transform.position.y, userLivesText.transform.position.z);
		}
		else if (userLivesCounter == 5)
		{
			userLivesText.transform.position = new Vector3(0, userLivesText.transform.position.y, userLivesText.transform.position.z);
			userLivesText.text = "You Lose";
			PlayerPrefs.SetString("youWinLosePP", "You Lose");
			StartCoroutine(GameOver());
		}
	}
	
	public virtual void SaveHighScore()
	{
		// Asks the hosting web page to run the named JavaScript function with the user's current
		// score; this happens every 30 seconds, whether or not the score has risen.
		Application.ExternalCall("kongregate.stats.submit", "PingPongV1.0HighScore", scoreUser);
		if (scoreUser > PlayerPrefs.GetInt("highScorePP"))
		{
			PlayerPrefs.SetInt("highScorePP", scoreUser);
		}
	}
	
	/// <summary>
	/// Saves the final and high scores for the next scene to read, stops the ball, and waits 2
	/// seconds before loading "PPGameOver". The repeating timers set up in Start are not cancelled
	/// here.
	/// </summary>
	public virtual IEnumerator GameOver()
	{
		Application.ExternalCall("kongregate.stats.submit", "PingPongV1.0HighScore", scoreUser);
		if (scoreUser > PlayerPrefs.GetInt("highScorePP"))
		{
			PlayerPrefs.SetInt("highScorePP", scoreUser);
		}
		// Always written, unlike highScorePP, so the "PPGameOver" scene can show this game's score
		// even when it is not a record.
		PlayerPrefs.SetInt("gameScorePP", scoreUser);
		rigidbody.velocity = Vector3.zero;
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("PPGameOver");
	}
	
	public virtual void OnCollisionEnter(Collision col)
	{
		// Hits are matched by collider name here, but the empty-row checks search by tag, so a
		// brick must have both the name and the tag for scoring and row clearing to agree.
		if (col.collider.name == "BrickComp")
		{
			Destroy(col.gameObject);
			Instantiate(particles_splash, transform.position, transform.rotation);
			scoreUser += scoreUserIncreaseVal;
			gameScoreUser.text = "You: " + scoreUser;
			// Destroy takes effect only at the end of the frame, so an immediate tag search would
			// still find this brick; the 0.2-second delay lets the last brick disappear before the
			// row is checked.
			Invoke("NoMoreCompBricks", 0.2f);
		}
		if (col.collider.name == "BrickUser")
		{
			Destroy(col.gameObject);
			Instantiate(particles_splash, transform.position, transform.rotation);
			scoreComp += scoreCompIncreaseVal;
			gameScoreComp.text = "Computer: " + scoreComp;
			Invoke("NoMoreUserBricks", 0.2f);
		}
		if (col.collider.name == "paddleMain")
		{
			// Random.Range with integer bounds excludes the upper bound, so any of the eleven
			// indices 0 to 10 can be chosen.
			AudioSource.PlayClipAtPoint(ballSounds[Random.Range(0, ballSounds.Length)], transform.position);
		}
	}
	
	public virtual void NoMoreCompBricks()
	{
		bricksArrayComp = GameObject.FindGameObjectsWithTag("brickComp");
		// Spawning a fresh row and counting the level happen together, so each emptied row
		// advances the counter exactly once, unless a second delayed check runs before the new row
		// appears.
		if (bricksArrayComp.Length < 1)
		{
			StartCoroutine(CountCompLives());
			Instantiate(brickRowComp);
		}
	}
	
	public virtual void NoMoreUserBricks()
	{
		bricksArrayUser = GameObject.FindGameObjectsWithTag("brickUser");
		if (bricksArrayUser.Length < 1)
		{
			StartCoroutine(CountUserLives());
			Instantiate(brickRowUser);
		}
	}
	
	public virtual void BringBallBack()
	{
		// The play area is taken to be x from -8 to 8 and y from -14 to 14; a ball outside this
		// box, checked every 2 seconds, is sent back to the centre and relaunched.
		if (transform.position.x > 8 || transform.position.x < -8 || transform.position.y > 14 || transform.position.y < -14)
		{
			StartCoroutine(AddForceToBall());
		}
	}
	
	public virtual void AccelerateOnYAxis()
	{
		Vector3 newBallVel;
		// Only a nearly flat path is steepened: with vy = 2, each 0.2-second tick gives 2.1, then
		// 2.205, and so on until |vy| reaches 4. A vy of exactly 0 stays 0.
		if (rigidbody.velocity.y > -4 && rigidbody.velocity.y < 4)
		{
			newBallVel = rigidbody.velocity;
			newBallVel.y = rigidbody.velocity.y * 1.05f;
			rigidbody.velocity = newBallVel;
		}
	}
	
	public virtual void AccelerateBall()
	{
		// Scales both components only while each one is strictly inside ±vel_XY_AccelerateBall, so
		// the last step can go past the limit by up to 5 percent. For example, at a limit of 8,
		// (7.9, 5) becomes (8.295, 5.25), and then growth stops.
		if (rigidbody.velocity.y < vel_XY_AccelerateBall && rigidbody.velocity.y > -vel_XY_AccelerateBall && rigidbody.velocity.x < vel_XY_AccelerateBall && rigidbody.velocity.x > -vel_XY_AccelerateBall)
		{
			rigidbody.velocity = rigidbody.velocity * 1.05f;
		}
	}
}
