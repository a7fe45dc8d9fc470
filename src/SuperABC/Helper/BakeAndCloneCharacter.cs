using UnityEngine;

namespace SuperABC.Helper
{
    /// <summary>
    /// Bakes a character into a flat image: a quad of the character's size showing a render of it.
    /// </summary>
    public class BakeAndCloneCharacter
    {
        private static BakeAndCloneCharacter _instance;

        public static BakeAndCloneCharacter Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BakeAndCloneCharacter();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Renders the character with an orthographic camera fitted to its bounds and returns a new
        /// quad of the same size, textured with that render.
        /// </summary>
        public GameObject BakeCharacter(GameObject character)
        {
            Bounds bounds = Assets.Scripts.Lornetra.GetBoundsSize.Instance.GetBounds(character.transform);
            Vector3 size = bounds.size;
            // One pixel per world unit, as the game's units are.
            RenderTexture texture = new RenderTexture(Mathf.Max(1, Mathf.CeilToInt(size.x)), Mathf.Max(1, Mathf.CeilToInt(size.y)), 24);

            Camera camera = new GameObject("BakeCamera").AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = size.y / 2f;
            camera.transform.position = bounds.center + Vector3.back * (size.z + 10f);
            camera.targetTexture = texture;
            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.backgroundColor = Color.clear;
            camera.Render();
            Object.DestroyImmediate(camera.gameObject);

            GameObject baked = new GameObject(character.name.Replace(StringConstants.clonePrefix, string.Empty) + "_Baked");
            Mesh quad = new Mesh
            {
                vertices = new[] { new Vector3(-size.x / 2, -size.y / 2), new Vector3(-size.x / 2, size.y / 2), new Vector3(size.x / 2, size.y / 2), new Vector3(size.x / 2, -size.y / 2) },
                uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) },
                triangles = new[] { 0, 1, 2, 0, 2, 3 }
            };
            baked.AddComponent<MeshFilter>().sharedMesh = quad;
            Material material = new Material(Shader.Find("Unlit/Transparent"));
            material.mainTexture = texture;
            baked.AddComponent<MeshRenderer>().sharedMaterial = material;
            return baked;
        }
    }
}
