/*
 * Waits 2 s, then loads the game scene.
 */
using UnityEngine;

public class UI_Logo : MonoBehaviour 
{

	void Start () 
	{
		Invoke("Invoke_ChangeScene", 2.0f);
	}

	void Invoke_ChangeScene()
	{
		Application.LoadLevel("2. Game");
	}
}
