/*
 * Empty AIState skeleton: Update only defers to CheckChildren, the condition is always false, no
 * user action is accepted, and start or stop does nothing.
 */
using UnityEngine;

public class AIStateTemplate : AIState {

	// Update is called once per frame
	void Update () 
	{
		if ( CheckChildren () )
			return;
	}

	public override bool Check_CanUserInputAction (UIEventEnum_Action action)
	{
		return false;
	}

	public override void InitState ()
	{
	}
	
	public override bool CheckCondition ()
	{
		return false;
	}
	
	public override void StopState ()
	{

	}
	
	public override void ActionState ()
	{

	}
}
