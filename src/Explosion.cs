/*
 * Times a pooled explosion. OnEnable restarts the clock and plays an alternative sound if there is
 * one, and Update raises OnApogee and plays the sound once after apogeeAfter. After duration, the
 * object, or its parent when poolParent is set, goes back to ObjectPoolManager.
 */
using UnityEngine;

public class Explosion : Base
{
	public event Handler OnApogee = delegate{};
	public delegate void Handler();
	
	public float apogeeAfter;
	public float duration;
	
	private float _elapsedTime;
	
	private SoundPlayer _soundPlayer;
	
	public bool poolParent = false;
	
	private bool _apogeeDone;
	
	protected float TimeElapsed { get { return _elapsedTime; } }
	
	private GameObject _whatToPool;
	
	protected override void Awake()
	{
		base.Awake();
		_soundPlayer = GetComponent<SoundPlayer>();
		_apogeeDone = false;
		// Decided once in Awake, so poolParent must be set before then.
		_whatToPool = poolParent ? TransformCached.parent.gameObject : gameObject;
	}
	
	protected override void Start()
	{
		base.Start();
		_apogeeDone = false;
	}
	
	protected virtual void OnEnable()
	{
		_elapsedTime = 0f;
		
		if(_soundPlayer && _soundPlayer.alternativeSounds.Length > 0)
		{
			_soundPlayer.PlayAlternative();
		}
		
		_apogeeDone = false;
	}

	protected virtual void Update()
	{
		_elapsedTime += Time.deltaTime;
		
		if(_elapsedTime > apogeeAfter && _apogeeDone == false)
		{
			OnApogee();
			
			if(_soundPlayer)
			{
				_soundPlayer.Play(true);
			}
			
			_apogeeDone = true;
		}
		
		if(_elapsedTime > duration)
		{
			ObjectPoolManager.DestroyPooled(_whatToPool);
		}
	} 
}
