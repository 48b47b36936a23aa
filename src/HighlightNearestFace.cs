using UnityEngine;
using ProBuilder2.Common;

/**
 *	This example demonstrates how to get the position of a face in world space.
 *	We create a shape using ProBuilder, and then use Unity's Perlin Noise
 *	generator to move an object around on the XZ plane. The face closest to
 *	that object is highlighted with a color.	
 */
public class HighlightNearestFace : MonoBehaviour
{
	public float travel = 50f;
	public float speed = .2f;
	pb_Object target;
	pb_Face nearest;

	void Start()
	{
		// Square plane of travel by travel units, 25 by 25 subdivisions, facing up.
		target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up, false);
		target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);
		// Offset by half its size so the plane covers 0 to travel on X and Z, the range the noise
		// motion spans.
		target.transform.position = new Vector3(travel * .5f, 0f, travel * .5f);
		// ToMesh builds the mesh and Refresh updates it; both must run after changing faces or
		// materials.
		target.ToMesh();
		target.Refresh();

		/**
		 *	Change the camera's position and rotation to a nice view.
		 */
		Camera cam = Camera.main;
		cam.transform.position = new Vector3(25f, 40f, 0f);
		cam.transform.localRotation = Quaternion.Euler(new Vector3(65f, 0f, 0f));
	}

	void Update()
	{
		/**
		 *	Move this gameobject around using some noise functions.
		 */
		float t = Time.time * speed;
		// PerlinNoise returns roughly 0 to 1, so multiplying by travel keeps the object over the
		// plane; the +1 offset gives Z a different curve from X.
		Vector3 pos = new Vector3(Mathf.PerlinNoise(t, t) * travel, 2f, Mathf.PerlinNoise(t+1f, t+1f) * travel);
		transform.position = pos;

		if(target == null)
		{
			Debug.LogWarning("Missing the ProBuilder Mesh target!");
			return;
		}

		/**
		 *	Transform this object's position from world space to
		 *	local space.
		 */
		Vector3 localPos = target.transform.InverseTransformPoint(transform.position);

		/**
		 *	Reset the nearest face's color
		 */
		if(nearest != null)
			target.SetFaceColor(nearest, Color.white);

		/**
		 *	Find the closest face.
		 */
		int len = target.faces.Length;
		float dist = Mathf.Infinity;
		// Starting from the first face means a face is always chosen; this needs at least one
		// face.
		nearest = target.faces[0];

		for(int i = 0; i < len; i++)
		{
			// Face centres are in local space, hence the comparison with the local position.
			float t_dist = Vector3.Distance(localPos, FaceCenter(target, target.faces[i]));
			if(t_dist < dist)
			{
				dist = t_dist;
				nearest = target.faces[i];
			}
		}
		
		target.SetFaceColor(nearest, Color.blue);
		// Colour changes show only after RefreshColors.
		target.RefreshColors();
	}

	/**
	 *	Calculate a face position by averaging the positions of all the distinct
	 *	vertex indices.
	 */
	Vector3 FaceCenter(pb_Object pb, pb_Face face)
	{
		Vector3[] verts = pb.vertices;
		Vector3 center = Vector3.zero;
		foreach(int i in face.distinctIndices)
		{
			center.x += verts[i].x;
			center.y += verts[i].y;
			center.z += verts[i].z;
		}

		// A face with no distinct indices would divide by zero and give NaN.
		float d = face.distinctIndices.Length;
		center.x /= d;
		center.y /= d;
		center.z /= d;
		return center;
	}
}
