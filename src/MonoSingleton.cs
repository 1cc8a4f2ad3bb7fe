/*
 * Caches the first scene object of type T and searches again while none is cached.
 */
using UnityEngine;

public static class MonoSingleton<T> where T:MonoBehaviour
{
	private static T _instance = null;

	public static T Get()
	{
		if( _instance == null ) 
		{
			_instance = GameObject.FindObjectOfType<T>();
		}
		return _instance;
	}
}
