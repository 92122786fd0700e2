/*
 * Locks the chosen local axes to fixed x, y and z values every frame and leaves the other axes
 * free.
 */
using UnityEngine;

public class LocalPositionFixer : MonoBehaviour
{
	public float x;
	public float y;
	public float z;
	
	public bool xFix = true;
	public bool yFix = true;
	public bool zFix = true;
	
	private Vector3 position;

	void Start()
	{
		position = new Vector3(x,y,z);
	}

	/// <summary>
	/// Runs after Update, so it overrides that frame's movement; the position set in Start is
	/// replaced by the current local position each time.
	/// </summary>
	void LateUpdate()
	{
		position = transform.localPosition;
		
		if(xFix) { position.x = x; }
		if(yFix) { position.y = y; }
		if(zFix) { position.z = z; }
		
		transform.localPosition = position;
	}
}
