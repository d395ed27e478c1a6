/*
 * Shows the last game's score, the stored high score and a win or lose message, all read from
 * PlayerPrefs, and reloads the PingPong level when a click hits an object named PingPong.
 */
using UnityEngine;

[System.Serializable]
public class PPGameOver : MonoBehaviour
{
	public	TextMesh	gameScorePP;
	public	TextMesh	highScorePP;
	public	TextMesh	youWinLosePP;
	private Ray			ray;
	private RaycastHit	rayCastHit; 

	void Start ()
	{
		highScorePP.text										= "High Score: " + PlayerPrefs.GetInt("highScorePP");
		// A key that was never set reads as 0.
		gameScorePP.text										= PlayerPrefs.GetInt("gameScorePP").ToString();
		youWinLosePP.text										= PlayerPrefs.GetString(	"youWinLosePP");
	}
	
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{			
			ray													= Camera.main.ScreenPointToRay(Input.mousePosition); 
			if (Physics.Raycast(ray, out rayCastHit) && rayCastHit.transform.name == "PingPong")
				Application.LoadLevel("PingPong");					 
		}
	}	
}
