/*
 * Plays a vehicle model's five clips on its legacy Animation component, cross-fading over 0.1
 * seconds except for start, which plays at once. A hit cross-fades into the hit clip and queues
 * the drive clip to follow after the others complete.
 */
using UnityEngine;

[AddComponentMenu("Drop/Vehicle Animation")]
public class VehicleAnimation : MonoBehaviour 
{
	public AnimationClip m_animDrive;
	public AnimationClip m_animStart;
	public AnimationClip m_animEnd;
	public AnimationClip m_animHit;
	public AnimationClip m_animDie;
	
	private Animation _animation;
	
	private void Awake()
	{
		// The component is cached in Awake, so it is set before any of the On methods run.
		_animation = animation;
	}
	
	void Update () 
	{
	}

	public void OnDrive()
	{
		_animation.CrossFade(m_animDrive.name,0.1f);
	}

	public void OnStart()
	{
		_animation.Play(m_animStart.name);
	}

	public void OnEnd()
	{
		_animation.CrossFade(m_animEnd.name,0.1f);
	}

	public void OnHit()
	{
		_animation.CrossFade(m_animHit.name,0.1f);
		_animation.CrossFadeQueued(m_animDrive.name,0.1f,QueueMode.CompleteOthers);
	}
	
	public void OnDie()
	{
		_animation.CrossFade(m_animDie.name,0.1f);
	}
}
