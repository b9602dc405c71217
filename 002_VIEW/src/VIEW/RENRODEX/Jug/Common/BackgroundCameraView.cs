/*
 * Moves a camera along a path of transforms and manages a background image plane and the camera's
 * clear mode. SetPath stores the points, closes the loop if asked, and builds a table of
 * cumulative length fractions. Each Update then reads the model's camPosition as a fraction of
 * total path length and places the camera by it, interpolating inside the path and extrapolating
 * past either end. SetImage builds a quad one unit ahead of the camera, sized to keep the
 * texture's aspect ratio, while the two visibility setters pick between solid colour, depth and
 * skybox clearing using the camera cached by init.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    public class BackgroundCameraView : strange.extensions.mediation.impl.View
    {
        [Inject]
        public IBackgroundSceneModel scene { get; set; }

        /// <summary>
        /// Points the camera travels through; null means Update leaves the camera alone. When
        /// looping, the last entry repeats the first.
        /// </summary>
        private Transform[] path;
        /// <summary>
        /// Cumulative distance up to each point divided by total length, so crits[0] is 0 and the
        /// last entry is 1 for a path of non-zero length.
        /// </summary>
        private float[] crits;
        /// <summary>
        /// Index of the point at the upper end of the current segment, at least 1. It is kept
        /// between frames so the search in Update usually moves only a step.
        /// </summary>
        private int upperIndex;
        /// <summary>
        /// Total path length, set as a side effect of PathLength and used to turn extrapolation
        /// fractions into distances.
        /// </summary>
        private float length;
        /// <summary>
        /// Remembered so that a renderer created later by SetImage gets the right enabled state.
        /// </summary>
        private bool imageVisible = false;

        private MeshRenderer meshRenderer;
        private Camera cam;

        public void init()
        {
            cam = GetComponent<Camera>();
            if (cam != null)
            {
                // Match up the camera rects, only useful if there are 2 cameras up at once (which can sometimes happen if a new
                //  song scene is loading)
                Camera parent = Camera.main;
                if (parent != null)
                {
                    cam.pixelRect = parent.pixelRect;
                }
            }
            else
            {
                Debug.LogError("Must be attached to a Camera object");
            }

            // Destory AudioListener so audio still comes through
            Destroy(GetComponent<AudioListener>());
        }

        void Update()
        {
            if (path != null)
            {
                // A single point has no segment to interpolate along, so the camera copies its
                // pose.
                if (path.Length == 1)
                {
                    this.transform.position = path[0].position;
                    this.transform.rotation = path[0].rotation;
                }
                else
                {
                    float camPosition = scene.camPosition;
                    // At or past the end, move on along the last segment's direction by the excess
                    // fraction times total length. Example: length 20 and camPosition 1.1 place
                    // the camera 2 units beyond the last point. Rotation is not changed here.
                    if (camPosition >= crits[crits.Length - 1])
                    {
                        Vector3 dir = Vector3.Normalize(path[path.Length - 1].position - path[path.Length - 2].position);
                        float r = camPosition - crits[crits.Length - 1];
                        float dis = r * length;
                        transform.position = path[path.Length - 1].position + dir * dis;
                    }
                    else if (camPosition < crits[0])
                    {
                        // Before the start, the camera steps back along the reverse of the first
                        // segment. Example: length 20 and camPosition -0.1 place it 2 units behind
                        // the first point. Rotation is left as it was.
                        Vector3 dir = Vector3.Normalize(path[0].position - path[1].position);
                        float r = crits[0] - camPosition;
                        float dis = r * length;
                        transform.position = path[0].position + dir * dis;
                    }
                    else
                    {
                        // camPosition is below the last crit in this branch, so this loop stops
                        // before running off the end. The next loop moves back down for a position
                        // that decreased, never below index 1.
                        while (camPosition >= crits[upperIndex])
                        {
                            upperIndex++;
                        }
                        while (upperIndex > 1 && camPosition < crits[upperIndex - 1])
                        {
                            upperIndex--;
                        }

                        float t1 = crits[upperIndex];
                        float t2 = crits[upperIndex - 1];
                        // Example: points spaced 5 and 10 apart give length 15 and crits 0, 1/3,
                        // 1. camPosition 0.5 then lands in segment 1–2 with r = (0.5 - 1/3) /
                        // (2/3) = 0.25.
                        float r = (camPosition - t2) / (t1 - t2);
                        Transform p1 = path[upperIndex - 1];
                        Transform p2 = path[upperIndex];

                        transform.position = Vector3.Lerp(p1.position, p2.position, r);
                        transform.rotation = Quaternion.Slerp(p1.rotation, p2.rotation, r);
                    }
                }
            }
        }

        public void SetPath(Transform[] _path, bool loop)
        {
            // Null or empty input clears the path, which stops Update from moving the camera.
            if (_path == null || _path.Length == 0)
            {
                path = null;
                return;
            }

            if (!loop)
            {
                path = _path;
            }
            else
            {
                // Looping copies the points and repeats the first at the end, so three points
                // become four and the last segment returns to the start.
                path = new Transform[_path.Length + 1];
                for (int i = 0; i < _path.Length; i++)
                {
                    path[i] = _path[i];
                }
                path[path.Length - 1] = path[0];
            }

            crits = new float[path.Length];
            CriticalPoints();
            // Reset because the new crits table can be shorter than the old one; Update walks the
            // index back up as needed.
            upperIndex = 1;

            // Snaps to the first point so the camera does not keep its old pose until the next
            // Update.
            transform.position = path[0].position;
            transform.rotation = path[0].rotation;
        }

        float PathLength()
        {
            // Sums straight-line distances between consecutive points; the same distances drive
            // the interpolation in Update.
            length = 0;
            for (int i = 0; i < path.Length - 1; i++)
            {
                length += Vector3.Distance(path[i].position, path[i + 1].position);
            }
            return length;
        }

        void CriticalPoints()
        {
            PathLength();
            crits = new float[path.Length];
            float r = 0f;
            float s = 0f;
            // s accumulates the distance up to point i and is then divided by length to give that
            // point's fraction.
            for (int i = 0; i < path.Length; i++)
            {
                if (i != 0)
                {
                    s += Vector3.Distance(path[i].position, path[i - 1].position);
                }
                r = s / length;
                crits[i] = r;
            }
        }

        public void SetImageVisible(bool visible)
        {
            // The flag is stored even when no renderer exists yet, because
            // SetupBackgroundImageMesh reads it.
            imageVisible = visible;
            if (meshRenderer != null)
            {
                meshRenderer.enabled = imageVisible;
            }
            CheckEnableSkybox();
        }

        public void SetColorVisible(bool visible)
        {
            // Showing colour forces SolidColor. Hiding it sets Depth and then lets the skybox
            // check replace that with Skybox if the image is visible, otherwise with SolidColor,
            // so Depth never stays.
            if (visible)
            {
                cam.clearFlags = CameraClearFlags.SolidColor;
            }
            else
            {
                cam.clearFlags = CameraClearFlags.Depth;
                CheckEnableSkybox();
            }
        }

        private void CheckEnableSkybox()
        {
            // Skybox is chosen only when the image is visible and colour is not currently forced.
            // Every other case, including turning the image off while Skybox is set, falls back to
            // SolidColor.
            if (imageVisible && cam.clearFlags != CameraClearFlags.SolidColor)
            {
                cam.clearFlags = CameraClearFlags.Skybox;
            }
            else
            {
                cam.clearFlags = CameraClearFlags.SolidColor;
            }
        }

        public void SetImage(Texture texure, Color tint, float forceAspect = 0f)
        {
            // This will set the image to the size of the camera with a consistent aspect ratio
            //  (e.g. you don't want a squished YouTube thumbnail to fill a 16:9 screen, 1280 wide or not)
            //  Instead you calculate a fill height to maintain the base aspect ratio
            float texAspect = 1f;
            // A non-zero forceAspect wins. Otherwise the aspect is a Texture2D's width over
            // height, and any other texture or null keeps 1.
            if (forceAspect != 0f)
            {
                texAspect = forceAspect;
            }
            else
            {
                Texture2D tex = texure as Texture2D;
                if (tex != null)
                {
                    texAspect = (float)tex.width / (float)tex.height;
                }
            }

            float screenAspect = (float)Screen.width / (float)Screen.height;
            // Example: a 4:3 texture on a 16:9 screen gives 1.333 / 1.778 = 0.75, so
            // CreatePlaneMesh keeps width 1 and makes height 1.333.
            float aspect = texAspect / screenAspect;

            SetupBackgroundImageMesh(aspect);
            
            // meshRenderer was just set by SetupBackgroundImageMesh, so it exists here.
            Material mat = meshRenderer.material;
            if (mat != null)
            {
                mat.mainTexture = texure;
                mat.color = tint;
            }
            else
            {
                Debug.LogError("BG image object does not have a material?");
            }
        }

        void SetupBackgroundImageMesh(float aspect)
        {
            // Find (or create) the mesh filter for this BG plane
            MeshFilter meshFilter = this.gameObject.GetComponent<MeshFilter>();
            if (meshFilter == null)
            {
                meshFilter = this.gameObject.AddComponent<MeshFilter>();
            }

            // A fresh mesh is built on every call and replaces the one the filter held.
            Mesh mesh = CreatePlaneMesh(aspect);

            // Give it a ridiculous bounds so it doesn't get culled for some reason
            mesh.bounds = new Bounds(Vector3.zero, 100000 * Vector3.one);

            meshFilter.mesh = mesh;

            // Find (or create) the mesh renderer for the BG plane
            meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
            if (meshRenderer == null)
            {
                meshRenderer = this.gameObject.AddComponent<MeshRenderer>();
            }
            meshRenderer.enabled = imageVisible;

            // A fresh material from a shader looked up by name is assigned on every call. Shadows
            // are off because the plane is only a backdrop.
            Material mat = new Material(Shader.Find("VIEW/Rhythm/BackgroundImage"));
            meshRenderer.material = mat;
            meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            meshRenderer.receiveShadows = false;
        }

        Mesh CreatePlaneMesh(float aspect)
        {
            Mesh mesh = new Mesh();

            // The smaller side stays at 1 and the other grows by the ratio, so the quad always
            // spans at least -1..1 on both axes. Example: aspect 1.125 gives width 1.125 and
            // height 1.
            float wScale = aspect > 1 ? aspect : 1;
            float hScale = aspect > 1 ? 1 : 1 / aspect;

            // Create an flat plane..
            Vector3[] vertices = new Vector3[] {
                new Vector3( -1f * wScale, -1f * hScale, 1 ),
                new Vector3( -1f * wScale, 1f * hScale, 1 ),
                new Vector3( 1f * wScale, -1f * hScale, 1 ),
                new Vector3( 1f * wScale, 1f * hScale, 1 ),
            };

            // Each UV matches the vertex at the same index, from bottom-left (0,0) to top-right
            // (1,1). All vertices sit at z = 1, one unit ahead in local space.
            Vector2[] uvs = new Vector2[] {
                new Vector2 (0, 0),
                new Vector2 (0, 1),
                new Vector2(1, 0),
                new Vector2 (1, 1),
            };

            // Two triangles over the four vertices, sharing the diagonal between vertex 2 and
            // vertex 1.
            int[] triangles = new int[] { 0, 2, 1, 2, 3, 1 };

            mesh.vertices = vertices;
            mesh.uv = uvs;
            mesh.triangles = triangles;

            return mesh;
        }
    }
}
