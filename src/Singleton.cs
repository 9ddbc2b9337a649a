using UnityEngine;

/// <summary>
/// Base for components that exist once: Instance is the scene's T, else a new GameObject with T
/// added. The instance is kept across scene loads, and a later copy destroys itself.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<T>();
				if (_instance == null) {
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	protected virtual void Awake () {
		if (_instance == null) {
			_instance = this as T;
			DontDestroyOnLoad(gameObject);
		} else if (_instance != this) {
			Destroy(gameObject);
		}
	}
}
