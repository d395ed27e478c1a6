/*
 * Steers a computer paddle along x using target's position and the vertical velocity of the BallPP
 * rigidbody; the first case that matches moves the paddle and returns.
 */
using UnityEngine;

[System.Serializable]
public class PaddleComp : MonoBehaviour
{
	[System.NonSerialized]
	static public	 	float 		paddleSmoothTime;
	public		 		Transform	target;
	private				Transform	thisTransform;
	private				Vector2		velocity;
	private				float		speed								= 9.0f;
	public		 		GameObject	ball;	
	
	void Start ()
	{
		thisTransform													= transform;	
		ball															= GameObject.Find("BallPP");
		paddleSmoothTime												= 0.6f;
	}
	
	void Update ()
	{
		Vector3 position;
		
		if (target.position.y < 8.8f && ball.rigidbody.velocity.y > 0)
		{
			position													= thisTransform.position;
			position.x													= Mathf.SmoothDamp(thisTransform.position.x, target.position.x, ref velocity.x, paddleSmoothTime);
			thisTransform.position										= position;
			return;
		}
		
		// && binds before ||, so a target x of exactly 0 recentres the paddle at any height; at
		// speed 9, a 0.02 s frame moves it 0.18.
		if (target.position.y < 8.8f && ball.rigidbody.velocity.y < 0 || target.position.x == 0)
		{
			position													= thisTransform.position;
			position.x													= Mathf.MoveTowards(thisTransform.position.x, 0, speed*Time.deltaTime);
			thisTransform.position										= position;
			return;
		}
				
		// Below 8.8 this is reached only when the ball's vertical velocity is exactly zero, so the
		// paddle holds still.
		if (target.position.y < 8.8f)
			return;
			
		position														= thisTransform.position;
		position.x														= Mathf.MoveTowards(thisTransform.position.x, -9.0f, speed*Time.deltaTime);
		thisTransform.position											= position;
	}
}
