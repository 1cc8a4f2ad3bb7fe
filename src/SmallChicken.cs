/*
 * Plays hit1 or hit2 on the Animation found under the Model child, each with equal chance because
 * the integer Random.Range excludes 2, then destroys the object after one second.
 */
using UnityEngine;

public class SmallChicken : MonoBehaviour 
{
	private Animation animation;

	// Use this for initialization
	void Start () 
	{
		animation = GenericHelper.FindChildWidgetByName<Animation>(this.gameObject,"Model", true);

		int ranIndex = Random.Range(0,2);
		if(ranIndex == 0)
			animation.Play("hit1");
		else
			animation.Play("hit2");

		Destroy(this.gameObject,1.0f);
	}
}
