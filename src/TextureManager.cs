/*
 * Builds at runtime a flat gridSizeX by gridSizeY mesh centred on the object, with UVs scaled by
 * textureSize over the texture's pixel size, and can give the material a solid green texture.
 * Awake calls Init only when isAuto is set, otherwise some other code must call Init. PrepareMesh
 * rescales textureWidth and textureHeight before ClearTexture reads them, so the cleared texture
 * uses the scaled size.
 */
using UnityEngine;

public class TextureManager : MonoBehaviour
{
	public int textureWidth;
	public int textureHeight;
	public bool isAuto;
	public Vector2 textureSize;
	private Vector3 startingPosition;
	public Material material;
	public bool isClear;
	private Texture2D clear;
	
	public int gridSizeX = 2;
	public int gridSizeY = 2;

	private Vector3[] baseVertices;
	private Vector2[] baseUvs;
	private Vector2[] uvs;
	private Vector2[] uvs2;
	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;
	private Mesh mesh;
	
	void Awake()
	{
		if (!isAuto)
		{
			return;
		}
		Init();		
	}

	public void Init()
	{

		// Once PrepareMesh has added a MeshRenderer, a later Init skips the mesh, so the sizes are
		// not scaled twice; an object that already has a renderer gets no mesh.
		if (renderer == null)
		{
			PrepareMesh();
		}
		
		if (isClear)
		{
			ClearTexture();
		}		
	}

	private void ClearTexture()
	{
		// Fills every pixel with opaque green one SetPixel at a time; Apply uploads the pixels
		// before the texture is assigned.
		clear = new Texture2D(textureWidth, textureHeight);
		Color startingColor = new Color(0, 1, 0, 1);
		for (int i = 0; i < textureWidth; i++)
		{
			for (int j = 0; j < textureHeight; j++)
			{
				clear.SetPixel(i, j, startingColor);
			}
		}
		clear.Apply();
		material.mainTexture = clear;
	}

	
	/*
	 * Prepares the mesh for the background texture
	 *
	 * */
	private void PrepareMesh()
	{
		Vector2 offSetScale = Vector2.one;
		if (textureSize != Vector2.zero)
		{
			// Example: textureSize (2048,1024) with a 1024 by 1024 texture gives (2,1), so u runs
			// from 0 to 2 and textureWidth becomes 2048.
			offSetScale = new Vector2(textureSize.x / textureWidth, textureSize.y / textureHeight);
		}


		// Half the scaled size times 0.1, which centres the grid: a scaled width of 1024 gives
		// vertices from x = -51.2 to 51.2.
		startingPosition = new Vector3(-textureWidth * offSetScale.x / 20f, -textureHeight * offSetScale.y / 20f, 0);
		textureWidth = (int)(textureWidth * offSetScale.x);
		textureHeight = (int)(textureHeight * offSetScale.y);


		meshFilter = gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
		meshRenderer = gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;


		int size = gridSizeX * gridSizeY;

		baseVertices = new Vector3[size];
		baseUvs = new Vector2[size];
		uvs = new Vector2[size];
		uvs2 = new Vector2[size];



		int index;

		// assign the starting vertices
		for (int j = 0; j < gridSizeX; j++)
		{
			for (int i = 0; i < gridSizeY; i++)
			{
				// Row-major index with i as the row along y and j as the column, matching the
				// triangle indices below; gridSizeX and gridSizeY must be at least 2, since both
				// are divided by size minus one.
				index = i * gridSizeX + j;
				float u = j / (gridSizeX - 1f);
				float v = i / (gridSizeY - 1f);

				// the 0.1 factor is the inverse of the camera size accounting for 0.1 per pixel
				baseVertices[index] = new Vector3(j * textureWidth / (gridSizeX - 1) * 0.1f, i * textureHeight / (gridSizeY - 1) * 0.1f, 0);

				baseVertices[index] += startingPosition;

				baseUvs[index] = new Vector3(u * offSetScale.x, v * offSetScale.y, 0);
				
			}
		}

		// assign the vertex index's
		int[] myTriangles = new int[(gridSizeY - 1) * (gridSizeX - 1) * 6];
		index = 0;

		for (int j = 0; j < gridSizeY - 1; j++)
		{

			// Two triangles per cell; the default 2 by 2 grid gives 0,2,1 and 2,3,1, a single
			// quad.
			for (int i = 0; i < gridSizeX - 1; i++)
			{
				myTriangles[index++] = j * gridSizeX + i;
				myTriangles[index++] = (j + 1) * gridSizeX + i;
				myTriangles[index++] = j * gridSizeX + i + 1;

				myTriangles[index++] = (j + 1) * gridSizeX + i;
				myTriangles[index++] = (j + 1) * gridSizeX + i + 1;
				myTriangles[index++] = j * gridSizeX + i + 1;
			}
		}

		uvs = baseUvs.Clone() as Vector2[];
		uvs2 = baseUvs.Clone() as Vector2[];

		mesh = meshFilter.mesh;
		mesh.vertices = baseVertices;
		mesh.uv = uvs;
		mesh.uv2 = uvs2;
		mesh.triangles = myTriangles;
		mesh.Optimize();
		mesh.RecalculateNormals();

		meshRenderer.material = material;
		
	}
}
