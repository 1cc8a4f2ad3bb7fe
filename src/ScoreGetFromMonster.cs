/*
 * A UI score icon that flies from a world position to the frame object, fading as it gets close,
 * and destroys itself on arrival. SetStartPos must be called before Start. It maps the world point
 * through the main camera to the screen and then into the UI camera's world space. Start places
 * the icon just above that point and pops its scale to 1.5 and back to 1.
 */
using UnityEngine;
using System.Collections;

public class ScoreGetFromMonster : MonoBehaviour {

	Vector3 endPos,startPos;

	public GameObject frame;

	// Use this for initialization
	void Start () 
	{
		transform.position = startPos + Vector3.up * 0.1f;
		StartCoroutine(Tween());
		TweenScale.Begin(gameObject,0.1f,new Vector3(1.5f,1.5f,1.5f));
		EventDelegate onFinished = new EventDelegate(NormalState);
		// Begin has put a TweenScale on the object, and when it finishes, NormalState scales the
		// icon back to 1 over 0.1 seconds.
		transform.GetComponent<TweenScale>().onFinished.Add(onFinished);
	}

	IEnumerator Tween()
	{
		float firstDistance = Vector3.Distance (transform.position,frame.transform.position);

		UISprite sprite = transform.GetComponent<UISprite>();

		while(true)
		{
			// Lerp by deltaTime covers a fraction of the remaining gap each frame, so the icon
			// slows as it nears. Alpha is (distance + 0.1) / the first distance, so 1.0 left of
			// 2.0 gives 0.55.
			transform.position = Vector3.Lerp (transform.position,frame.transform.position,Time.deltaTime);
			if(Vector3.Distance(transform.position,frame.transform.position)>0.05f)
			{
				sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,(Vector3.Distance(transform.position,frame.transform.position)+0.1f)/firstDistance);
			}else{
				// Destroying the object also ends this loop.
				Destroy (gameObject);
			}

			yield return new WaitForEndOfFrame();
		}

	}

	public void SetStartPos(Vector3 vec)
	{
		vec = Camera.main.WorldToScreenPoint(vec);
		vec = UICamera.currentCamera.ScreenToWorldPoint(vec);
		// z is set to 0 to place the icon on the UI plane.
		startPos = new Vector3 (vec.x,vec.y,0);
	}

	void NormalState()
	{
		TweenScale.Begin(gameObject,0.1f,new Vector3(1f,1f,1f));
	}
}
