/*
 * Builds a four-vertex quad along the segment from StartPos to end and rebuilds it every
 * LateUpdate. The quad is widened sideways so its face turns toward a camera: faceToCamera if set,
 * otherwise the main camera, which camera-change notifications replace only while faceToCamera is
 * unset. UpdateVertices derives the end-edge UVs from length and tiling, then calls AddPoint once
 * per end to fill a vertex pair. The points are read in this object's space when isLocal is set,
 * otherwise in world space. Two meshes take turns receiving the new data and being handed to the
 * MeshFilter.
 */
using UnityEngine;

public class TiledLineRenderer : MonoBehaviour {
	public Vector3 start; // start position
	public Vector3 end; // end point
	public float tiling; // tiling along the y component (-1 is per unit)
	public float width; // width
	
	public bool isLocal = false;
	
	public bool debug = false;
	
	public bool uniformUV = false;
	
	public bool startFromPosition = false;
	
	/// <summary>
	/// Face to Camera
	/// </summary>
	public Camera faceToCamera;
	
	protected Vector3[] _vertices;
	protected Vector2[] _uv;
	
	private MeshFilter _meshFilter;
	private MeshRenderer _meshRenderer;
	
	private Transform _cameraTransform;
	
	/// <summary>
	/// Two meshes that alternate: each LateUpdate writes into the one not shown last frame, tracked
	/// by _buffer.
	/// </summary>
	private Mesh _meshA;
	private Mesh _meshB;
	private bool _buffer;
	
	public Vector3 StartPos {
		get {
			// When startFromPosition is set, the line starts at this object's world position; the
			// transform is cached here as well because the getter can run before Awake has set it,
			// for example from OnDrawGizmos.
			if(startFromPosition) {
				if(!_transform) {
					_transform = transform;
				}
				return _transform.position;
			}

			return start;
		}
	}

	private Transform _transform;
	
	private void Awake() {
		_cameraTransform = faceToCamera ? faceToCamera.transform : Camera.main.transform;
		_meshFilter = GetComponent<MeshFilter>();
		_meshRenderer = GetComponent<MeshRenderer>();
		_transform = transform;
		
		_vertices = new Vector3[4];
		_uv = new Vector2[4];

		NotificationManager.Instance.AddListener(OnCameraChange, NotificationType.OnCameraChange);
	}
	
	private void Start() {
		InitializeMesh();
	}

	protected void OnCameraChange(Notification note) {
		if(!faceToCamera) {
			_cameraTransform = (note.UserInfo as GameObject).transform;
		}
	}

	protected void InitializeMesh() {
		// Triangles 0-1-2 and 1-3-2 cover the quad; AddPoint writes vertices 0 and 1 at the start
		// edge and vertices 2 and 3 at the end edge.
		int[] triangles = new int[6];

		triangles[0] = 0;
		triangles[1] = 1;
		triangles[2] = 2;
		triangles[3] = 1;
		triangles[4] = 3;
		triangles[5] = 2;
		
		// U runs along the line and V across it; the end-edge UVs are filled in UpdateVertices
		// because they depend on the length.
		_uv[0] = new Vector2(0, 0);
		_uv[1] = new Vector2(0, 1);
		
		UpdateVertices();
		
		_meshA = new Mesh();
		_meshB = new Mesh();
		
		_meshA.Clear();
		_meshA.vertices = _vertices;
		_meshA.triangles = triangles;
		_meshA.uv = _uv;
		_meshA.RecalculateBounds();

		_meshB.Clear();
		_meshB.vertices = _vertices;
		_meshB.triangles = triangles;
		_meshB.uv = _uv;
		_meshB.RecalculateBounds();

		_meshFilter.mesh = _buffer ? _meshA : _meshB;
	}

	protected void UpdateVertices() {
		// End-edge U is length times tiling, so a 5-unit line with tiling 2 repeats the texture 10
		// times; uniformUV instead stretches it once, up to 0.99.
		float distance = uniformUV ? 1f : Vector3.Distance(StartPos, end);
		_uv[2] = new Vector2((uniformUV ? 0.99f : distance * tiling), 0);
		_uv[3] = new Vector2((uniformUV ? 0.99f : distance * tiling), 0.99f);
		
		Vector3 direction = end - StartPos; //get diretion
		
		if(isLocal) {
			// AddPoint builds the side vector in world space, so a local direction is converted
			// first.
			direction = transform.TransformDirection(direction);
		}
		Vector3 startPoint = isLocal ? transform.TransformPoint(StartPos) : StartPos;
		Vector3 endPoint = isLocal ? transform.TransformPoint(this.end) : this.end;

		AddPoint(startPoint, 0, direction);
		AddPoint(endPoint, 1, direction);
	}

	void OnEnable() {
		// LateUpdate stops while the component is disabled and would leave the last quad on
		// screen, so the renderer is switched along with the component.
		_meshRenderer.enabled = true;
	}

	void OnDisable () {
		_meshRenderer.enabled = false;
	}
	
	private void LateUpdate() {
		if(enabled) {
			UpdateVertices();
			
			// The assignment flips _buffer before choosing, so consecutive frames alternate
			// between the two meshes.
			Mesh meshToUse = (_buffer = !_buffer) ? _meshA : _meshB;

			meshToUse.MarkDynamic();
			meshToUse.vertices = _vertices;
			meshToUse.uv = _uv;
			meshToUse.RecalculateBounds();
			
			_meshFilter.mesh = meshToUse;
		}
	}

	private void OnDrawGizmos() {
		if(debug) {
			Gizmos.color = Color.white;
			
			if(isLocal)
				Gizmos.DrawLine(transform.TransformPoint(StartPos), transform.TransformPoint(end));
			else
				Gizmos.DrawLine(StartPos, end);
		}
	}
	
	protected void AddPoint(Vector3 position, int i, Vector3 direction) {

		// The side vector is perpendicular to both the line and the point-to-camera direction,
		// which turns the quad's face toward the camera; normalising it lets width alone set the
		// thickness.
		Vector3 cross = _cameraTransform.position - position;
		cross = Vector3.Cross(direction, cross).normalized;
		// Mesh vertices are local to this transform, so the side vector and point are converted
		// before use.
		cross = _transform.InverseTransformDirection(cross);

		position = _transform.InverseTransformPoint(position);

		// Each vertex sits width/2 to either side of the point, so a width of 0.2 places them 0.1
		// from the centre.
		_vertices[i*2]   = position - cross * width / 2;
		_vertices[i*2+1] = position + cross * width / 2;
	}
}
