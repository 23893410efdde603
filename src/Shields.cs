/*
 * Spawns a pooled impact effect where something hits the shield, but only while the Energy
 * component has energy left. The effect is parented to the shield so it moves with it.
 */
using UnityEngine;

public class Shields : Base
{
	public GameObject particlePrefab;

	protected Energy _energy;

	protected override void Start ()
	{
		base.Start();

		_energy = requireComponent<Energy>();
	}

    void OnCollisionEnter(Collision collision) 
	{
		if( _energy.CurrentEnergy > 0f )
		{
			Vector3 position = Vector3.zero;

			foreach (var c in collision.contacts) {
				position += c.point;
			}

			// Averages all contact points into one hit position; e.g. contacts at (0,0,2) and
			// (0,2,2) give (0,1,2).
			position /= collision.contacts.Length; 
			
			ApplyCollision (position);
		}
    }

    public void ApplyCollision(Vector3 position)
	{
		if( _energy.CurrentEnergy > 0f )
		{
			GameObject particle = ObjectPoolManager.CreatePooled(particlePrefab, position, Quaternion.LookRotation(position - _transform.position, _transform.up));

			Base cached = Manager<BaseCache>.Instance.GetCached(particle);

			if (cached)
			{
				cached.TransformCached.parent = TransformCached;
			}
		}
    }
}
