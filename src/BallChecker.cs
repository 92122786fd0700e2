/*
 * Trigger sphere that sets isOn while a collider tagged Ball is inside it and clears it when one
 * leaves.
 */
using UnityEngine;



[RequireComponent(typeof(SphereCollider))]
public class BallChecker : MonoBehaviour {

	public bool isOn;



	// Use this for initialization
	void Awake () 
	{
		isOn = false;
	}
	

	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Ball"))
		{
			isOn = true;
		}
	}
	void OnTriggerExit(Collider collider)
	{		
		if (collider.CompareTag("Ball"))
		{
			isOn = false;
		}
	}
	
}
