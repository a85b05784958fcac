/*
 * Covers the view with a square grid of copies of tile, centred under this object; the original
 * tile fills the first cell and every other cell is a new instance.
 */
using UnityEngine;
   
public class Tile : MonoBehaviour
{	
	public GameObject tile;
	public Vector3 center;
	private Vector2 size;

	private void Start()
	{		
		float screenAspect = (Mathf.Max(Config.SCREEN_WIDTH, Config.SCREEN_HEIGHT) / Mathf.Min(Config.SCREEN_WIDTH, Config.SCREEN_HEIGHT));
		float cameraSize = camera.orthographicSize;
		// One extra tile per axis beyond the view, e.g. orthographicSize 5, aspect 1.5 and a
		// 1-unit tile give 17 columns and 12 rows, squared to 17 by 17.
		size = new Vector2((int)((cameraSize * screenAspect * 2) / tile.renderer.bounds.size.x) + 2, (int)(cameraSize * 2 / tile.renderer.bounds.size.y) + 2);
		if (size.x > size.y)
		{
			size.y = size.x;
		}
		else
		{
			size.x = size.y;
		}
		for (int i = 0; i < size.x; i++)
		{
			for (int j = 0; j < size.y; j++)
			{
				// Centres the grid: cell i sits at width*i - (n-1)*width/2, so three cells land at
				// -width, 0 and width.
				Vector3 offset = new Vector3(
					tile.renderer.bounds.size.x * i - (size.x - 1) * tile.renderer.bounds.size.x / 2f, 
					tile.renderer.bounds.size.y * j - (size.y - 1) * tile.renderer.bounds.size.y / 2f, 
					center.z);
				GameObject tileClone = tile.gameObject;
				if(!(i == 0 && j == 0)) {
					tileClone = Instantiate(tile) as GameObject;
				}
				tileClone.transform.parent = transform;
				tileClone.transform.localPosition = offset;
	        }
	    }
	}
}
