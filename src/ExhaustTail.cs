/*
 * Draws a single ribbon trail like ExhaustEmitter, but in its own mesh. Points record where this
 * object was, age on each LateUpdate, and are sampled at even ages into vertex pairs. Positions
 * stay in world space and are converted to local space only when written. Each LateUpdate writes
 * into _meshA and _meshB in turn and hands that mesh to the MeshFilter.
 */
using UnityEngine;
using System.Collections;
using C5;

public class ExhaustTail : Base
{
	[System.Serializable]
	public class Params
	{
		public bool bilboard = true;
		
		public int segmentCount = 0;
		public AnimationCurve widthCurve;
		
		public float exhaustSpeed = 0f;
		public float time = 0f;
	}
	
	protected class Point
	{
		public Vector3 position          = Vector3.zero;
		public Vector3 lineDirection     = Vector3.zero;
		public Vector3 velocityDirection = Vector3.zero;
		
		public float lifeTime            = 0;
	}
	
	public Params      parameters;
	public bool        getParamsFromParent = false;
	
	private Vector3[] _vertices;
	
	private MeshFilter   _meshFilter;
	private Transform    _cameraTransform;
	
	private Mesh         _bufferedMesh;
	private Mesh         _meshA;
	private Mesh         _meshB;
	private bool         _buffer;

	private CircularQueue<Point> _points;
	
	private void Initialize()
	{
		_transform = transform;
		
		// Replaces the inspector parameters with the parent's ExhaustTailParams set, so the parent
		// must carry one.
		if(getParamsFromParent == true)
		{
			parameters = transform.parent.GetComponent<ExhaustTailParams>().parameters;
		}
		
		_vertices = new Vector3[parameters.segmentCount * 2 + 2];
		
		_cameraTransform = UnityEngine.Camera.main.transform;
		_meshFilter    = GetComponent<MeshFilter>();
		
		_points      = new CircularQueue<Point>();
		
		// Segment i is the quad between cross-sections i and i+1: triangles (2i, 2i+1, 2i+2) and
		// (2i+1, 2i+3, 2i+2), six indices per segment.
		int[     ] triangles = new int[parameters.segmentCount * 6];
		Vector2[ ] uvs       = new Vector2[parameters.segmentCount * 2 + 2];
		
		for(int i = 0; i < parameters.segmentCount; ++i)
		{
			triangles[i*6  ] = 2*i;
			triangles[i*6+1] = 2*i+1;
			triangles[i*6+2] = 2*i+2;
			triangles[i*6+3] = 2*i+1;
			triangles[i*6+4] = 2*i+3;
			triangles[i*6+5] = 2*i+2;
		}
		
		for(int i = 0; i < parameters.segmentCount+1; ++i)
		{
			// U runs from 0 to 1 along the ribbon, and V runs from 0 to 1 across it.
			uvs[2*i  ] = new Vector2((float)i/parameters.segmentCount, 0);
			uvs[2*i+1] = new Vector2((float)i/parameters.segmentCount, 1);
		}
		
		// The seed point ahead of the tail, plus the point UpdatePoints adds, gives UpdateVertices
		// two points, so the meshes start with a valid strip.
		Point p = new Point();
		p.position = _transform.position + _transform.forward * parameters.exhaustSpeed * parameters.time * parameters.segmentCount;
		p.lineDirection = _transform.forward;
		p.velocityDirection = _transform.forward;

		
		_points.Enqueue(p);
		
		UpdatePoints();
		UpdateVertices();
		
		_meshA = new Mesh();
		_meshB = new Mesh();

		_meshA.MarkDynamic();
		_meshB.MarkDynamic();

		_meshA.vertices  = _vertices;
		_meshA.triangles = triangles;
		_meshA.uv        = uvs;
		_meshA.RecalculateBounds();
		
		_meshB.vertices  = _vertices;
		_meshB.triangles = triangles;
		_meshB.uv        = uvs;
		_meshB.RecalculateBounds();
		
		// _buffer starts false, so _meshB is shown first.
		_bufferedMesh = _buffer ? _meshA : _meshB;
		_meshFilter.sharedMesh = _bufferedMesh;
	}
	
	protected override void Awake()
	{
		base.Awake();
		Initialize();
		
		NotificationManager.Instance.AddListener(OnLevelStart, NotificationType.OnLevelStart);
		NotificationManager.Instance.AddListener(OnCameraChange, NotificationType.OnCameraChange);
	}

	void OnDestroy()
	{
		if(NotificationManager.HasInstance)
		{
			NotificationManager.Instance.RemoveListeners(OnLevelStart, OnCameraChange);
		}
		Destroy(_meshA);
		Destroy(_meshB);
	}
	
	void OnLevelStart(Notification note)
	{
		if(gameObject.activeInHierarchy)
		{
			// Only runs while the object is active, because coroutines cannot start on an inactive
			// object.
			StartCoroutine(RecalcualteBounds());
		}
	}
	
	void OnCameraChange(Notification note)
	{
		_cameraTransform = (note.UserInfo as GameObject).transform;
	}
	
	void OnEnable()
	{
		StartCoroutine(RecalcualteBounds());
	}
	

	IEnumerator RecalcualteBounds()
	{
		yield return new WaitForSeconds(0.1f);
		
		_meshA.RecalculateBounds(); 
		_meshB.RecalculateBounds();
		
		// Takes the bounds of whichever mesh is on display, recentres them on the local origin
		// with doubled extents, and gives them to both meshes.
		Bounds bounds = _meshFilter.sharedMesh.bounds;
		bounds.center = Vector3.zero;
		bounds.extents *= 2f;
		_meshA.bounds = bounds;
		_meshB.bounds = bounds;
	}
	
	void LateUpdate()
	{
		if(Time.timeScale > 0.0f)
		{
			// Alternates the meshes: the first frame gets _meshB again, then _meshA, then _meshB,
			// and so on.
			_bufferedMesh = _buffer ? _meshA : _meshB;
			_buffer = !_buffer;
			UpdatePoints    ();
			UpdateVertices  ();
			AgePoints       ();
			
			_bufferedMesh.MarkDynamic();
			_bufferedMesh.vertices = _vertices;

			_meshFilter.sharedMesh = _bufferedMesh;
		}
	}

	/// <summary>
	/// With billboarding, the width axis is the segment direction crossed with the direction to the
	/// camera, turned into local space; otherwise it is the local up axis.
	/// </summary>
	protected void AddVertex(int idx, Vector3 position, Vector3 segmentDirection, float width) 
	{
		Vector3 up = Vector3.up;

		if(parameters.bilboard == true)
		{
			Vector3 toCamera = _cameraTransform.position - position;
			up = Vector3.Cross(segmentDirection, toCamera).normalized;
			up = _transform.InverseTransformDirection(up);
		}
		
		position = _transform.InverseTransformPoint(position);
		
		_vertices[idx*2]   = position - up * width / 2f;
		_vertices[idx*2+1] = position + up * width / 2f;
	}
	
	protected void UpdatePoints()
	{
		for(int i = 0; i < _points.Count; ++i)
		{		
			_points[i].position = _points[i].position + _points[i].velocityDirection * parameters.exhaustSpeed * Time.deltaTime;
			_points[i].lifeTime += Time.deltaTime;
		}
		
		Point p = new Point();
		p.lifeTime = 0;
		p.lineDirection = _transform.forward;
		p.velocityDirection = _transform.forward;
		p.position = _transform.position;
		
		_points.Enqueue(p);
		
		// Each point except the oldest aims its lineDirection at the next older point.
		for(int i = 0; i < _points.Count-1; ++i)
		{
			_points[i+1].lineDirection = (_points[i].position - _points[i+1].position).normalized;
		}
	}
	
	/// <summary>
	/// Same sampling as ExhaustEmitter: count - j walks from the newest point toward the oldest,
	/// and the search for the bracketing pair resumes where the last sample left off. Ages 0, 0.1
	/// and 0.3 with sample age 0.25 give the factor (0.25 - 0.1) / (0.3 - 0.1) = 0.75.
	/// </summary>
	protected void UpdateVertices()
	{
		int firstIndex = 0;
		int secondIndex = 1;
		int count = _points.Count-1;
		
		for(int i = 0; i < parameters.segmentCount+1; ++i)
		{		
			float tempTime = (float)i/parameters.segmentCount;
			tempTime *= parameters.time;
			
			for(int j = firstIndex; j < count; ++j)
			{
				if(_points[count - j].lifeTime < tempTime)
				{
					firstIndex = j;
					secondIndex = j+1;
				}
			}
			
			float lerpFactor = (tempTime - _points[count - firstIndex].lifeTime) / (_points[count - secondIndex].lifeTime - _points[count - firstIndex].lifeTime);
			Vector3 position = Vector3.Lerp(_points[count - firstIndex].position, _points[count - secondIndex].position, lerpFactor);
			
			Vector3 lineDirection = Vector3.Lerp(_points[count - firstIndex].lineDirection, _points[count - secondIndex].lineDirection, lerpFactor);
			
			AddVertex(i, position, lineDirection, parameters.widthCurve.Evaluate(tempTime / parameters.time));
		}
	}
	
	/// <summary>
	/// Runs after UpdateVertices in LateUpdate, so a point just past parameters.time can still
	/// bracket the last sample before it is dropped.
	/// </summary>
	protected void AgePoints()
	{ 
		while(_points[0].lifeTime > parameters.time)
		{
			_points.Dequeue();
		}
	}
}
