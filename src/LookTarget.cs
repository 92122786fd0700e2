/*
 * Turns toward target each frame; with ground set, a target at (3,5,4) is aimed at as (3,0,4).
 */
using UnityEngine;

public class LookTarget : MonoBehaviour
{
	public Transform target;
	public bool ground = true;
	
	void Start()
	{
	}
	
	void Update()
	{
		if(ground)
		{
			Vector3 tPos = target.position;
			tPos.y = 0;
			transform.LookAt(tPos);
		}
		else
		{
			transform.LookAt(target.position);
		}
	}
}
