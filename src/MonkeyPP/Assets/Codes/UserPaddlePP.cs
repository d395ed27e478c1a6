using UnityEngine;

[System.Serializable]
public class UserPaddlePP : MonoBehaviour
{
	public float 		rotationSpeed;
	private Ray			ray;
	private RaycastHit	rayCastHit;

	public UserPaddlePP ()
	{
		rotationSpeed											= 100;
	}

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
