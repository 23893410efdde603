/*
 * Every updateDelay seconds, picks the mesh for the camera's distance. After an ascending sort by
 * maxDistance, it takes the first entry whose maxDistance is above that distance, or the last
 * entry if none is. With 10, 30 and 80, a distance of 25 picks 30 and a distance of 100 picks 80.
 */
using UnityEngine;

public class LOD : Base
{
	[System.Serializable]
	public class LodMesh
	{
		public Mesh mesh;
		public float maxDistance;
	}

	private float _timeElapsed;	
	public float updateDelay = 0.5f;
	
	private Transform _cameraTransform;
	
	public LodMesh[] detailMeshes;	
	private MeshFilter _meshFilter;
	
	protected override void Start()
	{
		base.Start();
		
		_meshFilter = this.requireComponent<MeshFilter>();
		
		// A random starting phase spreads the checks of many objects across frames.
		_timeElapsed = Random.value * updateDelay;
		_transform = transform;
		
		System.Array.Sort(detailMeshes, delegate (LodMesh f, LodMesh s) { return f.maxDistance.CompareTo(s.maxDistance); } );
		_cameraTransform = UnityEngine.Camera.main.transform;
	}
	
	private void Update()
	{
		if(_timeElapsed > updateDelay)
		{
			_timeElapsed = 0f;
			float dist = Vector3.Distance(_cameraTransform.position, _transform.position);
			
			LodMesh lod = System.Array.Find(detailMeshes, delegate (LodMesh item) { return item.maxDistance > dist; } );
			
			if(lod == null)
			{
				lod = detailMeshes[detailMeshes.Length-1];
			}
			
			if(_meshFilter.sharedMesh != lod.mesh)
			{
				_meshFilter.sharedMesh = lod.mesh;
			}
		}
		
		_timeElapsed += Time.deltaTime;
	}
}
