/*
 * Animates a mesh as rolling water. Every frame, each vertex height is replaced by Perlin noise
 * sampled at its x and z and scaled by power, with the sample offsets drifting over time.
 */
using UnityEngine;

public class MakeWaterNoise : MonoBehaviour
{
	public float power = 3f;
	public float scale = 1f;
	public float timeScale = 1f;
	private float offsetX;
	private float offsetY;
	private MeshFilter meshFilter;

	void Start()
	{
		meshFilter = GetComponent<MeshFilter>();
		MakeNoise();
	}

	void Update()
	{
		MakeNoise();
		offsetX += Time.deltaTime * timeScale;
		offsetY += Time.deltaTime * timeScale;
	}

	void MakeNoise()
	{
		// Reading mesh gives this object its own mesh instance, so the shared mesh asset is not
		// modified.
		Vector3[] vertices = meshFilter.mesh.vertices;

		for (int i = 0; i < vertices.Length; i++)
		{
			// PerlinNoise returns values of roughly 0 to 1, so with power 3 the heights fall near
			// 0 to 3.
			vertices[i].y = CalculateHeight(vertices[i].x, vertices[i].z) * power;
		}

		meshFilter.mesh.vertices = vertices;
	}

	float CalculateHeight(float x, float y)
	{
		float xCoord = x * scale + offsetX;
		float yCoord = y * scale + offsetY;
		return Mathf.PerlinNoise(xCoord, yCoord);
	}
}
