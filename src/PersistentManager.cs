/*
 * Generic singleton base: Instance finds the first scene object of type T on demand. Awake
 * destroys the GameObject of any second copy and runs Initialize only on the one that is kept.
 */
using UnityEngine;

public abstract class PersistentManager<T>: MonoBehaviour where T: PersistentManager<T> {
	
	protected static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
			}
			return _instance;
		}
		protected set {
			_instance = value;
		}
	}
	
	protected virtual void Awake () {
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		else
		{
			Instance = this as T;
			Initialize();
		}
	}

	public static bool HasInstance {
		get {
			return _instance != null;
		}
	}

	protected virtual void Initialize() {}
}
