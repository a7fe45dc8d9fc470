/*
 * Builds a flat trapezoid mesh for the MeshFilter on start. The bottom edge at -height/2 spans
 * width.x, the top edge at +height/2 spans width.y, and the shape is split into stripesCount
 * quads. U runs from 0 to 1 across the stripes, and V from 0 at the bottom to 1 at the top.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class RoofSectionsGenerator: MonoBehaviour
    {
        public Vector2 width = new Vector2(1974, 1300);
        public float height = 320;
        public int stripesCount = 72;
        
        const string meshName = "Scripted_New_Mesh";
        
        void Start()
        {
            var mesh = GenerateSections();
            var meshFilter = gameObject.GetComponent<MeshFilter>();
            meshFilter.mesh = mesh;
        }

        Mesh GenerateSections()
        {
            var halfSize = width / 2;
            var halfHeight = height / 2;
            // Each stripe boundary adds a bottom and a top vertex: even indices are bottom, odd
            // are top. With 72 stripes that makes 146 vertices.
            var vertices = new Vector3[stripesCount * 2 + 2];
            
            vertices[0] = new Vector3(-halfSize.x, -halfHeight,0.01f);
            vertices[1] = new Vector3(-halfSize.y, halfHeight,0.01f);
            
            var uv = new Vector2[stripesCount * 2 + 2];
            uv[0] = new Vector2(0,0);
            uv[1] = new Vector2(0,1);
            
            for (int i = 1; i <= stripesCount; i++)
            {
                // At i = stripesCount the x value reaches +halfSize.x, closing the right edge.
                vertices[i * 2] = new Vector3(-halfSize.x + halfSize.x * i * 2 / stripesCount,-halfHeight,0.01f);
                vertices[i * 2 + 1] = new Vector3(-halfSize.y + halfSize.y * i * 2 / stripesCount,halfHeight,0.01f);
                uv[i * 2] = new Vector2(1.0f * i / stripesCount,0);
                uv[i * 2 + 1] = new Vector2(1.0f * i / stripesCount,1);
            }
            
            // Each quad needs two triangles of three indices each: 432 indices for 72 stripes.
            var triangles = new int[6 * stripesCount];

            for (int i = 0; i < stripesCount; i++)
            {
                // Splits the quad between bottom i, top i, top i+1 and bottom i+1 into two
                // triangles, both sharing the diagonal from bottom i to top i+1.
                triangles[i * 6] = i * 2;
                triangles[i * 6 + 1] = i * 2 + 1;
                triangles[i * 6 + 2] = i * 2 + 3;
                triangles[i * 6 + 3] = i * 2;
                triangles[i * 6 + 4] = i * 2 + 3;
                triangles[i * 6 + 5] = i * 2 + 2;
            }
            
            

            var sectionsMesh = new Mesh();
            // Vertices are assigned before triangles so that the triangle indices refer to
            // existing vertices.
            sectionsMesh.vertices = vertices;
            sectionsMesh.uv = uv;
            sectionsMesh.triangles = triangles;
            sectionsMesh.name = meshName;
            sectionsMesh.RecalculateNormals();

            return sectionsMesh;
        }
    }
}
