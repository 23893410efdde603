/*
 * Draws every transform in tailTransforms as a ribbon inside one shared dynamic mesh, so several
 * exhaust trails render through a single MeshFilter. Initialize gives each tail a slice of the
 * vertex and index buffers, sized from its Params, and those sizes stay fixed afterwards. On each
 * unpaused frame UpdateRoutine first runs UpdatePoints, which moves and ages each tail's recorded
 * points and adds a new one at the tail. UpdateVertices and AddVertex then sample those points at
 * even ages into vertex pairs, and AgePoints sends points older than the trail time back to a
 * shared pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using C5;

public class ExhaustEmitter : Base
{
	/// <summary>
	/// Per-tail settings: segmentCount is the number of quads in the ribbon, time is the age in
	/// seconds at its far end, and widthCurve is read from 0 to 1 along the ribbon.
	/// </summary>
	[System.Serializable]
	public class Params
	{
		public bool bilboard = true;
		
		public int segmentCount = 0;
		public AnimationCurve widthCurve;
		
		public float exhaustSpeed = 0f;
		public float time = 0f;
		
		public int GetTrianglesCount()
		{
			// Counts indices, not triangles: each segment has two triangles of three indices, so 4
			// segments need 24.
			return (segmentCount * 6);
		}
		
		public int GetVerticesCount()
		{
			// Each cross-section has one vertex pair, and there is one more cross-section than
			// segments, so 4 segments give 10 vertices.
			return (segmentCount * 2 + 2);
		}
	}
	
	protected class Point
	{
		public Vector3 position = Vector3.zero;
		public Vector3 lineDirection = Vector3.zero;
		public Vector3 velocityDirection = Vector3.zero;
		
		public float lifeTime = 0;
	}
	
	public bool getParamsFromParent = false;
	
	public Transform [] tailTransforms;
	
	public bool recalculateBounds = false;
	/// <summary>
	/// When set, points are kept in this object's local space so the trail moves with it; otherwise
	/// they stay in world space until AddVertex converts them.
	/// </summary>
	public bool isLocal = false;
	
	public VelocityMeter velocityMeter;
	public float velocityBlendFactor = 0.2f;
	
	private Params[] parameters;
	
	private Vector3[] _vertices;
	private int[] _verticesShift;
	private int[] _trianglesShift;
	
	private MeshFilter _meshFilter;
	private Transform _cameraTransform;
	
	private Mesh _bufferedMesh;
	private Mesh _meshA;
	private Mesh _meshB;

	private Queue<Point> _pointPool;
	private CircularQueue<Point>[] _tailsPoints;
	
	private int GetAllTailsVerticesCount()
	{
		int totalVerticesCount = 0;
		
		foreach(Params parameter in parameters)
		{
			totalVerticesCount += parameter.GetVerticesCount();
		}
		
		return totalVerticesCount;
	}
	
	private int GetAllTailsTrianglesCount()
	{
		int totalTrianglesCount = 0;
		
		foreach(Params parameter in parameters)
		{
			totalTrianglesCount += parameter.GetTrianglesCount();
		}
		
		return totalTrianglesCount;
	}
	
	public void Initialize()
	{
		_transform = transform;

		_meshA = new Mesh();
		_meshB = new Mesh();
		
		parameters = new Params[tailTransforms.Length];
		
		for(int i = 0; i < tailTransforms.Length; ++i)
		{
			Transform tailTransform = tailTransforms[i];
			// Each tail needs a SingleExhaustParams. Its Params, or its parent's, is stored as is,
			// so later changes to speed and time apply live, but segmentCount must stay as it was
			// sized here.
			bool getParams = tailTransform.GetComponent<SingleExhaustParams>().getParamsFromParent;
			
			if(getParams == true)
			{
				parameters[i] = tailTransform.parent.GetComponent<SingleExhaustParams>().parameters;
			}
			else
			{
				parameters[i] = tailTransform.GetComponent<SingleExhaustParams>().parameters;
			}
		}
		
		int trianglesShift = 0;
		int verticesShift = 0;
		
		_verticesShift = new int[tailTransforms.Length];
		_trianglesShift = new int[tailTransforms.Length];
		
		// Tails take consecutive slices: with segment counts 4 and 3, the second tail starts at
		// vertex 10 and index 24.
		for(int i = 0; i < tailTransforms.Length; ++i)
		{
			_verticesShift[i] = verticesShift;
			_trianglesShift[i] = trianglesShift;
			
			trianglesShift += parameters[i].GetTrianglesCount();
			verticesShift += parameters[i].GetVerticesCount();
		}
		
		_vertices = new Vector3[GetAllTailsVerticesCount()];
		
		_cameraTransform = UnityEngine.Camera.main.transform;
		_meshFilter = GetComponent<MeshFilter>();
		
		_tailsPoints = new CircularQueue<Point>[tailTransforms.Length];
		
		for(int i = 0; i < tailTransforms.Length; ++i)
		{
			_tailsPoints[i] = new CircularQueue<Point>();
		}
		
		int[] triangles = new int[GetAllTailsTrianglesCount()];
		Vector2[] uvs = new Vector2[GetAllTailsVerticesCount()];
		
		for(int i = 0; i < tailTransforms.Length; ++i)
		{
			Transform tailTransform = tailTransforms[i];
			Params parameter = parameters[i];
			
			for(int j = 0; j < parameter.segmentCount; ++j)
			{
				// Segment j joins cross-sections j and j+1 with the triangles (2j, 2j+1, 2j+2) and
				// (2j+1, 2j+3, 2j+2).
				triangles[_trianglesShift[i] + j*6] = _verticesShift[i] + 2*j;
				triangles[_trianglesShift[i] + j*6+1] = _verticesShift[i] + 2*j+1;
				triangles[_trianglesShift[i] + j*6+2] = _verticesShift[i] + 2*j+2;
				triangles[_trianglesShift[i] + j*6+3] = _verticesShift[i] + 2*j+1;
				triangles[_trianglesShift[i] + j*6+4] = _verticesShift[i] + 2*j+3;
				triangles[_trianglesShift[i] + j*6+5] = _verticesShift[i] + 2*j+2;
			}
			
			for(int j = 0; j < parameter.segmentCount+1; ++j)
			{
				uvs[_verticesShift[i] + 2*j] = new Vector2((float)j/parameter.segmentCount, 0);
				uvs[_verticesShift[i] + 2*j+1] = new Vector2((float)j/parameter.segmentCount, 1);
			}

			// Seeds the queue with a point ahead of the tail, so the first sampling has two points
			// to interpolate between.
			Point p = new Point();
			p.position = tailTransform.position + tailTransform.forward * ExhaustSpeed(parameter.exhaustSpeed) * parameter.time * parameter.segmentCount;
			p.position = isLocal == true ? _transform.InverseTransformPoint(p.position) : p.position;
			p.lineDirection = isLocal == true ? _transform.InverseTransformDirection(tailTransform.forward) : tailTransform.forward;
			p.velocityDirection = p.lineDirection;
			
			_tailsPoints[i].Enqueue(p);

			_pointPool = new Queue<Point>(parameter.segmentCount);
		}

		_meshA.Clear();
		_meshA.vertices = _vertices;
		_meshA.triangles = triangles;
		_meshA.uv = uvs;
		_meshA.RecalculateBounds();
		_meshA.RecalculateNormals();

		_meshA.MarkDynamic();


		_meshB.Clear();
		_meshB.vertices = _vertices;
		_meshB.triangles = triangles;
		_meshB.uv = uvs;
		_meshB.RecalculateBounds();
		_meshB.RecalculateNormals();

		_meshB.MarkDynamic();

		_bufferedMesh = _meshA;
		_meshFilter.sharedMesh = _bufferedMesh;
	}
	
	protected override void Awake()
	{
		base.Awake();
		Initialize();
		
		NotificationManager.Instance.AddListener(OnCameraChange, NotificationType.OnCameraChange);
		NotificationManager.Instance.AddListener(OnCheckpointRestored, NotificationType.OnCheckpointRestored);
	}

	void OnDestroy()
	{
		if(NotificationManager.HasInstance)
		{
			NotificationManager.Instance.RemoveListeners(OnCameraChange, OnCheckpointRestored);
		}
		Destroy(_meshA);
		Destroy(_meshB);
	}
	
	void OnCameraChange(Notification note)
	{
		_cameraTransform = (note.UserInfo as GameObject).transform;
	}

	void OnCheckpointRestored(Notification note)
	{
		// Puts every stored point on the tail's current position and heading, so the trail does
		// not stretch across the jump.
		ResetVertices();
	}
	
	void OnEnable()
	{
		// The loop ends once the component is disabled, and each OnEnable stops a loop that has not
		// seen that yet and starts a new one.
		StopAllCoroutines();
		StartCoroutine(UpdateRoutine());
	}
	

	/// <summary>
	/// Waits 0.1 s, then gives both meshes the measured box recentred on the local origin with
	/// doubled extents; for example, extents (1, 0.5, 3) become (2, 1, 6).
	/// </summary>
	IEnumerator RecalcualteBounds()
	{
		yield return new WaitForSeconds(0.1f);
		
		_meshA.RecalculateBounds(); 
		_meshB.RecalculateBounds();
		
		Bounds bounds = _meshA.bounds;
		bounds.center = Vector3.zero;
		bounds.extents *= 2f;
		_meshA.bounds = bounds;
		_meshB.bounds = bounds;
	}
	
	IEnumerator UpdateRoutine()
	{
		yield return RecalcualteBounds();

		while(enabled)
		{
			yield return null;

			if(Time.timeScale > 0.0f)
			{
				UpdatePoints ();		
				UpdateVertices ();		
				// Runs after UpdateVertices, so a point just past parameter.time can still be the
				// far end of the last sample.
				AgePoints ();			
				
				_bufferedMesh.MarkDynamic();
				_bufferedMesh.vertices = _vertices;
				
				if (recalculateBounds == true)
				{
					_bufferedMesh.RecalculateBounds();
				}

				_meshFilter.sharedMesh = _bufferedMesh;
			}
		}
	}

	/// <summary>
	/// Writes cross-section idx as two vertices that lie width apart in this object's local space.
	/// With billboarding, the width axis is the segment direction crossed with the direction to the
	/// camera, so the ribbon faces the viewer; otherwise the tail's up axis is used.
	/// </summary>
	protected void AddVertex(int tailIndex, int idx, Vector3 position, Vector3 segmentDirection, float width) 
	{
		Params parameter = parameters[tailIndex];
		Transform tailTransform = tailTransforms[tailIndex];
		
		Vector3 up = tailTransform.up;
		up = _transform.InverseTransformDirection(up);
		
		if(parameter.bilboard == true)
		{
			Vector3 toCamera = _cameraTransform.position - (isLocal == true ? _transform.TransformPoint(position) : position);
			up = Vector3.Cross(isLocal == true ? _transform.TransformDirection(segmentDirection) : segmentDirection, toCamera).normalized;
			up = _transform.InverseTransformDirection(up);
		}
		
		if(isLocal == false)
		{
			position = _transform.InverseTransformPoint(position);
		}	
		
		_vertices[_verticesShift[tailIndex] + idx*2] = position - up * width / 2f;
		_vertices[_verticesShift[tailIndex] + idx*2+1] = position + up * width / 2f;
	}
	
	protected void UpdatePoints()
	{
		for(int i = 0; i < tailTransforms.Length; ++i)
		{
			CircularQueue<Point> tailPoints = _tailsPoints[i];
			Params parameter = parameters[i];
			Transform tailTransform = tailTransforms[i];

			if(tailTransform != null)
			{
				for(int j = 0; j < tailPoints.Count; ++j)
				{		
					tailPoints[j].position = tailPoints[j].position + tailPoints[j].velocityDirection * ExhaustSpeed(parameter.exhaustSpeed) * Time.deltaTime;
					tailPoints[j].lifeTime += Time.deltaTime;
				}
				
				// The new point, taken from the pool when one is there, marks the tail's current
				// position with age zero.
				Point p = RequestPoint();
				p.lifeTime = 0;
				p.lineDirection = isLocal == true ? _transform.InverseTransformDirection(tailTransform.forward) : tailTransform.forward;
				p.velocityDirection = p.lineDirection ;
				p.position = isLocal == true ? _transform.InverseTransformPoint(tailTransform.position) : tailTransform.position;
				
				tailPoints.Enqueue(p);
				
				// Each point except the oldest aims its lineDirection at the next older point;
				// billboarding uses this direction.
				for(int j = 0; j < tailPoints.Count-1; ++j)
				{
					tailPoints[j+1].lineDirection = (tailPoints[j].position - tailPoints[j+1].position).normalized;
				}
			}
		}
	}
	
	/// <summary>
	/// Samples each trail at segmentCount+1 ages from 0 to parameter.time; indexing with count - k
	/// walks from the newest point (k = 0) toward older ones.
	/// </summary>
	protected void UpdateVertices()
	{
		for(int i = 0; i < tailTransforms.Length; ++i)
		{
			CircularQueue<Point> tailPoints = _tailsPoints[i];
			Params parameter = parameters[i];
			
			int firstIndex = 0;
			int secondIndex = 1;
			int count = tailPoints.Count-1;
			
			for(int j = 0; j < parameter.segmentCount+1; ++j)
			{		
				float tempTime = (float)j/parameter.segmentCount;
				tempTime *= parameter.time;
				
				// Keeps the last k whose point is younger than tempTime, and each search resumes
				// at firstIndex because sample ages only grow. Ages 0, 0.1 and 0.3 with tempTime
				// 0.25 give firstIndex 1.
				for(int k = firstIndex; k < count; ++k)
				{
					if(tailPoints[count - k].lifeTime < tempTime)
					{
						firstIndex = k;
						secondIndex = k+1;
					}
				}
				
				// In that example the factor is (0.25 - 0.1) / (0.3 - 0.1) = 0.75. At j = 0 no
				// point is younger than 0, so the factor is 0 and the vertex sits on the newest
				// point.
				float lerpFactor = (tempTime - tailPoints[count - firstIndex].lifeTime) / (tailPoints[count - secondIndex].lifeTime - tailPoints[count - firstIndex].lifeTime);
				Vector3 position = Vector3.Lerp(tailPoints[count - firstIndex].position, tailPoints[count - secondIndex].position, lerpFactor);
				
				Vector3 lineDirection = Vector3.Lerp(tailPoints[count - firstIndex].lineDirection, tailPoints[count - secondIndex].lineDirection, lerpFactor);
				
				// tempTime / time equals j / segmentCount, so the width curve spans 0 to 1 along
				// the ribbon.
				AddVertex(i, j, position, lineDirection, parameter.widthCurve.Evaluate(tempTime / parameter.time) );
			}
		}
	}
	
	protected void AgePoints()
	{
		for(int i = 0; i < tailTransforms.Length; ++i)
		{
			CircularQueue<Point> tailPoints = _tailsPoints[i];
			Params parameter = parameters[i];
			
			while(tailPoints[0].lifeTime > parameter.time)
			{
				PoolPoint(tailPoints.Dequeue());
			}
		}
	}
	
	protected void ResetVertices()
	{
		for(int i = 0; i < tailTransforms.Length; ++i)
		{
			CircularQueue<Point> tailPoints = _tailsPoints[i];
			
			foreach(Point point in tailPoints)
			{
				point.position = isLocal == true ? _transform.InverseTransformPoint(tailTransforms[i].position) : tailTransforms[i].position;
				point.lineDirection = isLocal == true ? _transform.InverseTransformDirection(tailTransforms[i].forward) : tailTransforms[i].forward;
				point.velocityDirection = point.lineDirection;
			}
		}
	}	
	
	protected float ExhaustSpeed(float srcSpeed)
	{	 
		if(velocityMeter == null)
		{
			return srcSpeed;
		}
		
		// Mathf.Lerp clamps the factor to 0..1; srcSpeed 10 with meter speed 50 and factor 0.2
		// gives 18.
		return Mathf.Lerp(srcSpeed, velocityMeter.Speed, velocityBlendFactor);
	}
	
	protected void PoolPoint(Point p) 
	{ 
		_pointPool.Enqueue(p); 
	}
	
	protected Point RequestPoint() 
	{ 
		if(_pointPool.Count > 0) 
		{
			return _pointPool.Dequeue(); 
		}
		
		return new Point(); 
	}
}
