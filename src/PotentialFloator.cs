/*
 * Debug marker for one grid point of ZoneSystem's weight field. Each LateUpdate while showWeight
 * is on, it sets its own height to the weight at its position. It prefers the debug player's
 * open-zone weight, then the selected team's zone weight, otherwise 0. It folds the result into
 * ZoneSystem's highest and lowest values, which ZoneSystem.Update resets every frame.
 */
using UnityEngine;

public class PotentialFloator : MonoBehaviour {

	public ZoneSystem zoneSystem;
	
	void LateUpdate () 
	{
		if (zoneSystem)
		{
			if (zoneSystem.showWeight)
			{
				renderer.enabled = true;
				Vector3 newPos =  transform.position;
				if (zoneSystem.debugPlayer)
				{
					newPos.y = zoneSystem.GetOpenZoneWeight(newPos, zoneSystem.debugPlayer);
				}
				else if (zoneSystem.playerTeam != StateDictionary.TeamID.NONE)
				{

					newPos.y = zoneSystem.GetZoneWeight(newPos, zoneSystem.playerTeam);
				}
				else
					newPos.y = 0;
					
				
				transform.position = newPos;
				
				if (newPos.y > zoneSystem.highestValue)
				{
					zoneSystem.highestValue = newPos.y;
				}
				
				if (newPos.y < zoneSystem.lowestValue)
				{
					zoneSystem.lowestValue = newPos.y;
					zoneSystem.lowestPoint = gameObject;
				}// if
				
				
			}// if enabled
			else
			{
				renderer.enabled = false;
			}// if disabled
		}// if exist
		
	}// update
	
}// class
