using UnityEngine;

/// <summary>
/// One shared component of type T, made on a GameObject of its own the first time it is asked for.
/// </summary>
public class Singleton<T> where T : MonoBehaviour, new()
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}
}
