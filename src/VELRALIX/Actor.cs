using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	/// <summary>
	/// A character that speaks, walks the room's A* grid and faces things. Base of Player and NPC.
	/// </summary>
	public class Actor : InteractiveObject
	{
		public float WalkSpeed = 3f;
		public Color speechTextColor = Color.white;
		[Comment("The line the actor says when greeted.", true)]
		public string greeting;
		public bool canBeTalked;
		public Animator bodyAnimator;
		public SpriteRenderer bodySpriteRenderer;
		public SpriteRenderer headSpriteRenderer;
		public List<ActorMirror> actorMirrors = new List<ActorMirror>();
		[Comment("A line with a speech ID plays the voice clip of that name, the mouth following the phoneme file of that name.", true)]
		public AudioSource voice;
		public List<AudioClip> voiceClips = new List<AudioClip>();
		public List<TextAsset> phonemeFiles = new List<TextAsset>();

		[Category("ActorState")]
		public bool FACINGRIGHT = true;
		[Category("ActorState")]
		public bool ONHOSTSPOT;
		[Category("ActorState")]
		public bool TALKING;
		[Category("ActorState")]
		public bool WALKING;
		[Category("ActorState")]
		public bool COLLIDING;

		/// <summary>
		/// Seconds a line stays on screen: a base plus a time per character.
		/// </summary>
		const float readingTime = 1f, readingTimePerChar = 0.05f;
		static bool skipText;
		int walkID;

		/// <summary>
		/// True ends the line being said at once; actions reset it with false.
		/// </summary>
		public static void SkipNextText(bool skip)
		{
			skipText = skip;
		}

		/// <summary>
		/// Shows the line in the speech text with the mouth talking, waits the reading time or a
		/// skip, then clears it. A voiced line is lip-synced and lasts as long as its clip or until a
		/// skip stops its voice.
		/// </summary>
		public IEnumerator ISay(string text, string speechID = "")
		{
			TALKING = true;
			GameState.ii.SOMEONETALKING = true;
			ActorSpeech.ii.ActorSpeechTextUI.color = speechTextColor;
			ActorSpeech.ii.ActorSpeechTextUI.text = text;
			ActorMouthController mouth = GetComponentInChildren<ActorMouthController>();
			AudioClip clip = voiceClips.Find(c => c.name == speechID);
			if(mouth != null && voice != null && clip != null)
			{
				voice.clip = clip;
				voice.Play();
				IEnumerator lipSync = mouth.ILipSync(voice, phonemeFiles.Find(p => p.name == speechID));
				StartCoroutine(lipSync);
				while(voice.isPlaying && !skipText)
				{
					yield return null;
				}
				if(skipText)
				{
					voice.Stop();
					StopCoroutine(lipSync);
					mouth.StopTalking();
				}
			}
			else
			{
				if(mouth != null)
				{
					mouth.StartDefaultTalking();
				}
				float end = Time.time + readingTime + text.Length * readingTimePerChar;
				while(Time.time < end && !skipText)
				{
					yield return null;
				}
				if(mouth != null)
				{
					mouth.StopTalking();
				}
			}
			skipText = false;
			ActorSpeech.ii.ActorSpeechTextUI.text = string.Empty;
			TALKING = false;
			GameState.ii.SOMEONETALKING = false;
		}

		/// <summary>
		/// Says the line without waiting for it.
		/// </summary>
		public void Say(string text)
		{
			StartCoroutine(ISay(text));
		}

		public void Greet()
		{
			Say(greeting);
		}

		public void SetSpeechColor(Color color)
		{
			speechTextColor = color;
		}

		/// <summary>
		/// Walks the A* path of the active room's grid node by node. A later MoveTo or StopWalking
		/// ends it.
		/// </summary>
		public IEnumerator MoveTo(Vector2 target, float speed)
		{
			Grid grid = WalkableArea.ii.grid;
			if(grid == null)
			{
				yield break;
			}
			grid.path = null;
			WalkableArea.ii.FindPath(transform.position, target);
			if(grid.path == null)
			{
				yield break;
			}
			List<Vector2> points = new List<Vector2>();
			foreach(VELRALIX_Node node in grid.path)
			{
				points.Add(node.worldPosition);
			}
			// When the walk ends on the target's node and the target is on the floor, it ends exactly on
			// the target (a target off the grid gives its nearest edge node).
			VELRALIX_Node last = grid.path.Count > 0 ? grid.path[grid.path.Count - 1] : grid.GetNodeFromWorldPoint(transform.position);
			if(last == grid.GetNodeFromWorldPoint(target) && grid.GetComponent<PolygonCollider2D>().OverlapPoint(target))
			{
				if(points.Count > 0)
				{
					points.RemoveAt(points.Count - 1);
				}
				points.Add(target);
			}
			int id = ++walkID;
			WALKING = true;
			foreach(Vector2 point in points)
			{
				Face(point.x - transform.position.x);
				while((Vector2)transform.position != point)
				{
					if(id != walkID)
					{
						yield break;
					}
					Vector2 pos = transform.position;
					float step = speed * Time.deltaTime;
					float distance = Vector2.Distance(pos, point);
					pos = distance <= step ? point : Vector2.Lerp(pos, point, step / distance);
					transform.position = new Vector3(pos.x, pos.y, transform.position.z);
					yield return null;
				}
			}
			WALKING = false;
		}

		public void StopWalking()
		{
			walkID++;
			WALKING = false;
		}

		public void LookAt(BaseObject obj)
		{
			Face(obj.transform.position.x - transform.position.x);
		}

		/// <summary>
		/// Flips the actor when dx points the other way; the player flips through PlayerMovement.
		/// </summary>
		internal void Face(float dx)
		{
			if(dx == 0f || (dx > 0f) == FACINGRIGHT)
			{
				return;
			}
			if(this == Player.ii)
			{
				PlayerMovement.ii.Flip();
				return;
			}
			FACINGRIGHT = !FACINGRIGHT;
			Vector3 scale = transform.localScale;
			scale.x *= -1;
			transform.localScale = scale;
		}

		/// <summary>
		/// Triggers the emotion on the head's animator.
		/// </summary>
		public IEnumerator SetEmotion(ActorEmotions emotion)
		{
			if(headSpriteRenderer != null && headSpriteRenderer.GetComponent<Animator>() != null)
			{
				headSpriteRenderer.GetComponent<Animator>().SetTrigger(emotion.ToString());
			}
			yield return null;
		}

		/// <summary>
		/// Shows or hides every sprite of the actor.
		/// </summary>
		public void RenderSprites(bool visible)
		{
			foreach(SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>())
			{
				r.enabled = visible;
			}
		}
	}
}
