using UnityEngine;

/// <summary>
/// Common base of the game's components: caches the transform and the components that gameplay code
/// asks for on every hit or frame.
/// </summary>
public class Base : MonoBehaviour {

	protected Transform _transform;

	private GameObject _gameObject;
	private Rigidbody _rigidbody;
	private Collider _collider;
	private Health _health;
	private AimAhead _aimAhead;

	public Transform TransformCached {
		get {
			if (!_transform) _transform = transform;
			return _transform;
		}
	}

	public GameObject GameObjectCached {
		get {
			if (!_gameObject) _gameObject = gameObject;
			return _gameObject;
		}
	}

	public Rigidbody RigidbodyCached {
		get {
			if (!_rigidbody) _rigidbody = GetComponent<Rigidbody>();
			return _rigidbody;
		}
	}

	public Collider ColliderCached {
		get {
			if (!_collider) _collider = GetComponent<Collider>();
			return _collider;
		}
	}

	public Health HealthCached {
		get {
			if (!_health) _health = GetComponent<Health>();
			return _health;
		}
	}

	public AimAhead AimAhead {
		get {
			if (!_aimAhead) _aimAhead = GetComponent<AimAhead>();
			return _aimAhead;
		}
	}

	protected virtual void Awake() {
		_transform = transform;
	}

	protected virtual void Start() {}

	/// <summary>
	/// The component of type T on this object, added when it is missing.
	/// </summary>
	public T requireComponent<T>() where T : Component {
		T component = GetComponent<T>();
		if (!component) component = gameObject.AddComponent<T>();
		return component;
	}
}
