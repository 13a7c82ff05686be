// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): the camera, the screen and
// ray casts. The screen is 960 by 600; the scene has no colliders, so a ray cast finds nothing.
namespace UnityEngine
{
    /// <summary>The size of the screen in pixels.</summary>
    public static class Screen
    {
        public static int width { get { return 960; } }
        public static int height { get { return 600; } }
    }

    /// <summary>A camera looking at the middle of the screen, one world unit a pixel.</summary>
    public class Camera : Behaviour
    {
        private static Camera mainCamera;
        private static readonly object mainLock = new object();

        /// <summary>The scene's camera.</summary>
        public static Camera main
        {
            get
            {
                lock (mainLock)
                {
                    if (mainCamera == null) mainCamera = new Camera();
                    return mainCamera;
                }
            }
        }

        /// <summary>A screen point (origin bottom left) as a world point: (x - 480, y - 300, z).</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
        }

        /// <summary>The ray from the camera through a screen point; the scene has nothing for it to hit.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray();
        }
    }

    /// <summary>A half line into the scene.</summary>
    public struct Ray
    {
    }

    /// <summary>What a ray cast hit.</summary>
    public struct RaycastHit
    {
        private Collider m_collider;

        public Collider collider { get { return m_collider; } }
    }

    /// <summary>A shape that ray casts can hit.</summary>
    public class Collider : Component
    {
    }

    /// <summary>Ray casts against the scene's colliders.</summary>
    public static class Physics
    {
        /// <summary>The scene has no colliders: always false, with an empty hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }
}
