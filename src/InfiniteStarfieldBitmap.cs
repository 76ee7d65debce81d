/*
 * Scrolls a starfield sprite by speed on each pass, at most once per frame, and moves it beside
 * otherStarfield once it has passed the room, so two tiles can loop. The coroutine ends when
 * animate is false and is not restarted if animate is set again.
 */
using UnityEngine;
using System.Collections;
using Vexe.Runtime.Types;

public class InfiniteStarfieldBitmap : BaseBehaviour {

	public GameObject otherStarfield;
	public Sprite RoomSprite;
	public GameObject Room;
	public bool animate;
	public Vector2 speed;
	private Vector2 originalPosition;
	private int direction;

	public float loopingPoint;

	void Start () 
	{
		originalPosition = transform.position;
		StartCoroutine(moveStarfield());
	}
	public IEnumerator moveStarfield()
	{

		while(animate)
		{
			if(speed.x < 0)
			{
				direction = -1;
			}
			else
			{
				direction = 1;
			}
			Vector2 newPosition = new Vector2(transform.position.x + speed.x, transform.position.y + speed.y);
			transform.position = newPosition;
			yield return new WaitForSeconds(0.01f);
			// When moving left (direction -1), this fires once the sprite's right edge is left of
			// the room's left edge, and the sprite is then placed just right of otherStarfield.
			if(transform.position.x + GetComponent<SpriteRenderer>().sprite.bounds.extents.x * -direction < Room.transform.position.x + RoomSprite.bounds.extents.x * direction)
			{
				Vector3 newTransform = new Vector3(GetComponent<SpriteRenderer>().sprite.bounds.extents.x + otherStarfield.GetComponent<SpriteRenderer>().sprite.bounds.extents.x + otherStarfield.transform.position.x, transform.position.y, transform.position.z);
				transform.position = newTransform;
			}
		}
	}
}
