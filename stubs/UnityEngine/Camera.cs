// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
using System;

namespace UnityEngine
{
    // Renders nothing; keeps its settings and does the projection math between world, viewport
    // and screen (the camera looks along its transform's forward).
    public class Camera : Behaviour
    {
        private Rect viewportRect = new Rect(0f, 0f, 1f, 1f);
        private float mAspect = -1f;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (cam.isActiveAndEnabled && cam.gameObject.CompareTag("MainCamera")) return cam;
                }
                return null;
            }
        }

        // The camera rendering right now: none, as nothing renders.
        public static Camera current { get { return null; } }

        public Rect rect
        {
            get { return viewportRect; }
            set { viewportRect = value; }
        }

        public Rect pixelRect
        {
            get
            {
                float w = TargetWidth();
                float h = TargetHeight();
                return new Rect(viewportRect.x * w, viewportRect.y * h, viewportRect.width * w, viewportRect.height * h);
            }
            set
            {
                float w = TargetWidth();
                float h = TargetHeight();
                viewportRect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public float aspect
        {
            get
            {
                if (mAspect > 0f) return mAspect;
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { mAspect = value; }
        }

        private float TargetWidth() { return targetTexture != null ? targetTexture.width : Screen.width; }
        private float TargetHeight() { return targetTexture != null ? targetTexture.height : Screen.height; }

        // Takes all the other camera's settings.
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane;
            farClipPlane = other.farClipPlane;
            orthographic = other.orthographic;
            orthographicSize = other.orthographicSize;
            depth = other.depth;
            cullingMask = other.cullingMask;
            clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor;
            targetTexture = other.targetTexture;
            viewportRect = other.viewportRect;
            mAspect = other.mAspect;
            // Unity's CopyFrom also gives this camera the other camera's layer, but this stub
            // copies only the settings above and the transform's position and rotation, so the
            // layer stays as it was.
            if (transform != null && other.transform != null)
            {
                transform.position = other.transform.position;
                transform.rotation = other.transform.rotation;
            }
        }

        // Draws nothing.
        public void Render()
        {
        }

        private Vector3 CamPosition { get { return transform == null ? Vector3.zero : transform.position; } }
        private Quaternion CamRotation { get { return transform == null ? Quaternion.identity : transform.rotation; } }

        // Half the view's height and width at one unit of distance (perspective) or in all (orthographic).
        private float HalfHeight(float distance)
        {
            if (orthographic) return orthographicSize;
            return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(CamRotation) * (position - CamPosition);
            float halfH = HalfHeight(orthographic ? 1f : local.z);
            float halfW = halfH * aspect;
            if (halfH == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / halfW * 0.5f + 0.5f, local.y / halfH * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = HalfHeight(orthographic ? 1f : position.z);
            float halfW = halfH * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
            return CamPosition + CamRotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float x = r.width == 0f ? 0f : (position.x - r.x) / r.width;
            float y = r.height == 0f ? 0f : (position.y - r.y) / r.height;
            return new Vector3(x, y, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? CamRotation * Vector3.forward : near - CamPosition;
            return new Ray(near, direction);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
