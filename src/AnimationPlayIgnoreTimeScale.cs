/*
 * Plays an Animation clip from a coroutine, and can advance it by real time so it keeps moving
 * when Time.timeScale is zero. In that mode the clip's state is set and sampled by hand on every
 * frame, and onComplete runs once a wrap mode that ends has finished. Otherwise the clip is
 * started with the normal player and the coroutine ends at once.
 */
using UnityEngine;
using System.Collections;
public static class AnimationPlayIgnoreTimeScale
{
	/// <summary>
	/// Does nothing unless run through StartCoroutine. Loop, PingPong and ClampForever clips never
	/// leave the loop, so onComplete is reached only for the other wrap modes.
	/// </summary>
	public static IEnumerator Play(this Animation animation, string clipName, bool ignoreTimeScale = true, System.Action onComplete = null)
	{
		if (ignoreTimeScale)
		{
			AnimationState _currState = animation[clipName];
			bool isPlaying = true;
			float _progressTime = 0F;
			float _timeAtLastFrame = 0F;
			float _timeAtCurrentFrame = 0F;
			bool _inReversePlaying = false;
			float _deltaTime = 0F;
			
			animation.Play(clipName);
			_timeAtLastFrame = Time.realtimeSinceStartup;
			while (isPlaying)
			{
				_timeAtCurrentFrame = Time.realtimeSinceStartup;
				// Real time elapsed since the last iteration, which timeScale does not affect.
				_deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
				_timeAtLastFrame = _timeAtCurrentFrame;
				//基于deltaTime的逻辑处理写在这
				
				_progressTime += _deltaTime;
				
				//粗暴地修改目标动画状态
				//计算跨周期的time,采样动画
				_currState.normalizedTime = _inReversePlaying ? 1.0f - _progressTime / _currState.length : _progressTime / _currState.length;
				// normalizedTime was just set from real progress. For example, 0.5 s into a 2 s
				// clip gives 0.25, or 0.75 while playing reversed. Sample applies that pose right
				// away.
				animation.Sample();
				
				//_progressTime大于single animation length，说明动画播放完成
				if (_progressTime >= _currState.length)
				{
					switch (_currState.wrapMode) {
					case WrapMode.Loop:
						_progressTime = 0f;
						break;
					case WrapMode.PingPong:
						_progressTime = 0f;
						_inReversePlaying = ! _inReversePlaying;
						break;
					case WrapMode.ClampForever:
						break;
					case WrapMode.Default:
						Debug.LogWarning("A Default Anim Finished. Animation should be played with wrap mode specified.");
						isPlaying = false;
						break;
					default:
						isPlaying = false;
						break;
					}
				}
				
				yield return new WaitForEndOfFrame();
			}
			yield return null;
			if(onComplete != null)
				onComplete.Invoke();
		}
		else
		{
			if(onComplete != null)
				Debug.LogWarning("onComplete will not be called when you set \"ignoreTimeScale\" to true. Use Unity's animation handler instead!)");
			animation.Play(clipName);
			yield break;
		}
	}
}
