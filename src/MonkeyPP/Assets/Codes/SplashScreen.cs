/*
 * Shows a splash scene that loads the PingPong level after three seconds, or sooner when a click
 * hits an object named PingPong.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SplashScreen : MonoBehaviour
{
	private Ray				ray;
	private RaycastHit		rayCastHit;
	
	IEnumerator Start ()
	{
		yield return new WaitForSeconds(3);
		Application.LoadLevel("PingPong");
	}
	
	void Update ()
	{	
		if(Input.GetMouseButtonDown(0))
		{	
			ray											= Camera.main.ScreenPointToRay(Input.mousePosition); 
			
			if (Physics.Raycast(ray, out rayCastHit) && rayCastHit.transform.name == "PingPong")
				Application.LoadLevel("PingPong");
		}
	}
}
