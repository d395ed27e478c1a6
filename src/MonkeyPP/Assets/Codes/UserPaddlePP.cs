/*
 * Moves the player's paddle to the x of whatever the mouse ray hits and turns it by the Horizontal
 * axis at rotationSpeed degrees per second, but only while timeScale is exactly 1.
 */
using UnityEngine;

[System.Serializable]
public class UserPaddlePP : MonoBehaviour
{
	public float 		rotationSpeed							= 100;
	private Ray			ray;
	private RaycastHit	rayCastHit;

	void Update ()
	{		
		if (Time.timeScale == 1)
		{
			ray													= Camera.main.ScreenPointToRay(Input.mousePosition); 
			if (Physics.Raycast(ray, out rayCastHit))
			{
				Vector3 position								= transform.position;
				position.x										= rayCastHit.point.x;
				transform.position								= position;
			}
				
			float horizontalDirection							= Input.GetAxis("Horizontal") * rotationSpeed;
			horizontalDirection									*= Time.deltaTime;
			transform.Rotate(0, 0, -horizontalDirection);
		}
	}
}
