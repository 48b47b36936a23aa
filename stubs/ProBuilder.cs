// Stand-in for the ProBuilder 2 API: builds a real plane mesh (vertices and quad faces) and keeps
// face materials and vertex colours. Nothing is rendered: ToMesh, Refresh and RefreshColors have
// no mesh to upload.
using UnityEngine;

namespace ProBuilder2.Common
{
    public enum Axis { Up }

    public static class pb_Constant
    {
        public static readonly Material DefaultMaterial = new Material { name = "Default" };
    }

    public class pb_Face
    {
        public int[] distinctIndices;
        public Material material;
    }

    public class pb_Object : MonoBehaviour
    {
        public pb_Face[] faces;
        public Vector3[] vertices;
        public Color[] colors;

        public void SetFaceMaterial(pb_Face[] faces, Material material)
        {
            foreach (var face in faces)
                face.material = material;
        }

        public void SetFaceColor(pb_Face face, Color color)
        {
            foreach (var index in face.distinctIndices)
                colors[index] = color;
        }

        public void ToMesh() { }
        public void Refresh() { }
        public void RefreshColors() { }
    }

    public static class pb_ShapeGenerator
    {
        /// <summary>A plane facing up, centred on its object, cut into (widthCuts + 1) by
        /// (heightCuts + 1) quads, each with its own four vertices.</summary>
        public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis, bool smooth)
        {
            int columns = widthCuts + 1, rows = heightCuts + 1;
            var plane = new GameObject("Plane").AddComponent<pb_Object>();
            plane.vertices = new Vector3[columns * rows * 4];
            plane.colors = new Color[plane.vertices.Length];
            plane.faces = new pb_Face[columns * rows];
            for (int row = 0; row < rows; row++)
                for (int column = 0; column < columns; column++)
                {
                    var first = (row * columns + column) * 4;
                    float x0 = width * column / columns - width / 2, x1 = width * (column + 1) / columns - width / 2;
                    float z0 = height * row / rows - height / 2, z1 = height * (row + 1) / rows - height / 2;
                    plane.vertices[first] = new Vector3(x0, 0, z0);
                    plane.vertices[first + 1] = new Vector3(x1, 0, z0);
                    plane.vertices[first + 2] = new Vector3(x0, 0, z1);
                    plane.vertices[first + 3] = new Vector3(x1, 0, z1);
                    plane.faces[first / 4] = new pb_Face { distinctIndices = new[] { first, first + 1, first + 2, first + 3 } };
                }
            for (int i = 0; i < plane.colors.Length; i++)
                plane.colors[i] = Color.white;
            return plane;
        }
    }
}
