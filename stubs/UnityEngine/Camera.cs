// Stand-in for the Unity engine (UnityEngine): Camera; screen points map 1:1 to world points.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.on && c.go.tag == "MainCamera"); }
        }
        public float nearClipPlane { get; set; } = 0.3f;
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// The ray starts at the camera's z and always points along +z, whereas Unity's ray follows
        /// the camera's projection.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0f, 0f, 1f)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x, position.y, transform.position.z + position.z); }
    }
}
