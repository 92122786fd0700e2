// Stand-in for the Unity engine (not Unity's code): a camera's projection between world and viewport points.
namespace UnityEngine
{
    /// <summary>
    /// Perspective (vertical fieldOfView) or orthographic (orthographicSize = half the view height)
    /// projection from the camera's position and rotation. A viewport point runs 0..1 across the
    /// view and its z is the distance along the camera's forward.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        /// <summary>Width over height: the screen's.</summary>
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public int pixelWidth { get { return Screen.width > 0 ? Screen.width : 16; } }
        public int pixelHeight { get { return Screen.height > 0 ? Screen.height : 9; } }

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z)
        {
            return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = local.z;
            float h = HalfHeight(orthographic ? 1f : (Mathf.Abs(z) < 1e-6f ? 1e-6f : z));
            return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float z = position.z;
            float h = HalfHeight(z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, z);
            return transform.position + transform.rotation * local;
        }
    }
}
