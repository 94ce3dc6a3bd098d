// Stand-in for the Unity engine, written for this project: an orthographic camera and the screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first active, enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Orthographic, rotation ignored: screen (0,0) is the bottom left of the view; the
        /// world z is the camera's z plus the screen z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float h = orthographicSize, w = orthographicSize * aspect;
            return new Vector3(
                cam.x + (position.x / Screen.width * 2f - 1f) * w,
                cam.y + (position.y / Screen.height * 2f - 1f) * h,
                cam.z + position.z);
        }

        /// <summary>Host-facing: the inverse of ScreenToWorldPoint.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float h = orthographicSize, w = orthographicSize * aspect;
            return new Vector3(
                ((position.x - cam.x) / w + 1f) * 0.5f * Screen.width,
                ((position.y - cam.y) / h + 1f) * 0.5f * Screen.height,
                position.z - cam.z);
        }
    }

    public static class Screen
    {
        /// <summary>Host-settable.</summary>
        public static int width { get; set; } = 1920;
        /// <summary>Host-settable.</summary>
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; } = -2;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
