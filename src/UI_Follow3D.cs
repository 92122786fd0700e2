using UnityEngine;

/// <summary>
/// Keeps a UI object (a label) over a 3D target's place on the game camera's screen.
/// </summary>
public class UI_Follow3D : MonoBehaviour
{
	public UILabel label;

	Transform target;
	Camera gameCam;

	public void Set_Info(Transform target, Camera gameCam)
	{
		this.target = target;
		this.gameCam = gameCam;
	}

	void LateUpdate()
	{
		if(target == null || gameCam == null || UICamera.mainCamera == null)
			return;

		Vector3 viewPort = gameCam.WorldToViewportPoint(target.position);
		Vector3 pos = UICamera.mainCamera.ViewportToWorldPoint(viewPort);

		// The UI depth stays as it is.
		pos.z = transform.position.z;
		transform.position = pos;
	}
}
