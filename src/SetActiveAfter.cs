/*
 * Activates the target object after waiting time seconds from Start, then disables this component.
 */
using UnityEngine;
using System.Collections;

public class SetActiveAfter : MonoBehaviour {

  	public GameObject target;
   	public float time = 1f;


	IEnumerator Start () {
		yield return new WaitForSeconds(time);
		if(target) target.SetActive(true);
		enabled = false;
	}
}
