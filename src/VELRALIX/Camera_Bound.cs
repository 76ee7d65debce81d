using UnityEngine;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	public class Camera_Bound : MonoBehaviour 
	{
		
		//The background for the level
		public float                                    mapX;
		public float                                    mapY;
		
		private float                   minX;
		private float                   maxX;
		private float                   minY;
		private float                   maxY;
		
		private float                   vertExtent;
		private float                   horzExtent;
		
		void Update()
		{
		}
		// LateUpdate is called once per frame after all game objects have been processed by Update()
		// Useful for some things like camera because you don't want to move the camera while the character being follow hasn't moved yet
		void LateUpdate()
		{
			//Set the min/max x/y positions the camera can move to
			//Limit how far away (zoomed) the camera can go so it never shows past the map bounds
			
			if(GetComponent<Camera>().orthographicSize >= Camera.main.orthographicSize)
			{	
				// Never wider than the main camera, so the view stays inside what it frames.
				GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;
			}
			// Floor of 0.1 keeps the extents below positive.
			if(GetComponent<Camera>().orthographicSize <= 0.1f)
			{
				GetComponent<Camera>().orthographicSize = 0.1f;
			}
			
			vertExtent = GetComponent<Camera>().orthographicSize;              
			// Multiplying first keeps this a float division. Size 5 at 1920x1080 gives 5 * 1920 /
			// 1080 ≈ 8.89.
			horzExtent = vertExtent * Screen.width / Screen.height;
			
			// Calculations assume map is position at the origin
			
			minX = Camera.main.transform.position.x + (horzExtent - mapX / 2.0f);
			// Bounds are taken around the main camera. With mapX 20 and horzExtent 8.89, x may
			// move ±1.11 from it.
			maxX = Camera.main.transform.position.x + (mapX / 2.0f - horzExtent);
			minY = Camera.main.transform.position.y + (vertExtent - mapY / 2.0f);
			maxY = Camera.main.transform.position.y + (mapY / 2.0f - vertExtent);

			Vector3 v3 = transform.position;
			
			// Constrain the camera to the screen boudaries
			
			v3.x = (float)System.Math.Round(Mathf.Clamp(transform.position.x, minX, maxX),3);
			v3.y = (float)System.Math.Round(Mathf.Clamp(transform.position.y, minY, maxY),3);
			transform.position = v3;
		}
	}
}
