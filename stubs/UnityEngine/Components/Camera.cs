// Stand-in for the Unity engine (UnityEngine): Camera, plain and working (projection math is real, nothing is drawn); see README.
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>A camera looking along +Z of its transform; it projects points but draws nothing.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60.0f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000.0f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5.0f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0.02f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        public RenderTexture targetTexture { get; set; }

        /// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                {
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        /// <summary>The viewport in pixels: rect times the screen (or target texture) size.</summary>
        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                Rect r = rect;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
            set
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        public float aspect
        {
            get
            {
                Rect r = pixelRect;
                return r.height > 0.0f ? r.width / r.height : 1.0f;
            }
        }

        /// <summary>Copies the other camera's settings, transform and layer.</summary>
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane;
            farClipPlane = other.farClipPlane;
            orthographic = other.orthographic;
            orthographicSize = other.orthographicSize;
            depth = other.depth;
            cullingMask = other.cullingMask;
            backgroundColor = other.backgroundColor;
            clearFlags = other.clearFlags;
            rect = other.rect;
            targetTexture = other.targetTexture;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }

        public void Render() { }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 n = ToNormalized(position);
            return new Vector3((n.x + 1.0f) * 0.5f, (n.y + 1.0f) * 0.5f, n.z);
        }

        /// <summary>Screen pixels, origin bottom-left; z is the distance along the view direction.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float nx = (position.x - r.x) / r.width * 2.0f - 1.0f;
            float ny = (position.y - r.y) / r.height * 2.0f - 1.0f;
            Vector2 half = HalfExtents(position.z);
            Vector3 view = new Vector3(nx * half.x, ny * half.y, position.z);
            return transform.position + transform.rotation * view;
        }

        /// <summary>A ray from the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        /// <summary>The point in normalized view coordinates (-1..1 across the viewport) and its view depth.</summary>
        Vector3 ToNormalized(Vector3 position)
        {
            Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtents(view.z);
            return new Vector3(view.x / half.x, view.y / half.y, view.z);
        }

        /// <summary>Half the width and height of the view at the given depth.</summary>
        Vector2 HalfExtents(float distance)
        {
            float h = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }
    }
}
