/*
 * Starts the game paused by freezing Time.timeScale and centring the label; a click that hits any
 * collider resumes play, and releasing Jump, Escape or Menu toggles between paused and running.
 */
using UnityEngine;

[System.Serializable]
public class PPController : MonoBehaviour
{
	public	bool		paused;
	public	TextMesh	clickToStart;
	private Ray			ray;
	private RaycastHit	rayCastHit; 

	void Start ()
	{
		Vector3 position										= clickToStart.transform.position;
		position.x												= 0;
		clickToStart.transform.position							= position;
		// With timeScale at 0, physics and scaled deltaTime stop until NotPaused sets it back to
		// 1.
		Time.timeScale											= 0;
		paused													= true;
	}
	
	void Update ()
	{
		// This check does not look at paused, so a click on a collider while running simply calls
		// NotPaused again.
		if(Input.GetMouseButtonDown(0))
		{
			ray													= Camera.main.ScreenPointToRay(Input.mousePosition); 
			if (Physics.Raycast(ray, out rayCastHit))
				NotPaused();			
		}
		
		if(Input.GetButtonUp("Jump") || Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu))
			if(paused == false)
				IsPaused();
			else
				NotPaused();
	}	
	
	public void IsPaused ()
	{
		Time.timeScale											= 0;
		paused													= true;
		Vector3 position										= clickToStart.transform.position;
		position.x												= 0;
		clickToStart.transform.position							= position;
		clickToStart.text										= "CLICK TO RESUME";
	}
	
	public void NotPaused ()
	{
		Time.timeScale											= 1;
		paused													= false;
		Vector3 position										= clickToStart.transform.position;
		// The label is moved to x -40 rather than hidden; IsPaused moves it back to x 0.
		position.x												= -40;
		clickToStart.transform.position							= position;
	}
}
