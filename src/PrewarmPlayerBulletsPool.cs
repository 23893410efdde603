/*
 * On Start, fills object pools for the bullet prefab of each Weapon under the Player-tagged
 * object, and for each bullet's explosion prefab, with count instances apiece.
 */
using UnityEngine;

public class PrewarmPlayerBulletsPool : MonoBehaviour {

    public int count = 10;

	void Start () {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        foreach (Weapon weapon in player.GetComponentsInChildren<Weapon>())
        {
            GameObject pf = weapon.GetBulletPrefab();
            if (pf != null) 
            {
                if (!Manager<ObjectPoolManager>.Instance.HasPool(pf))
                {
                    Manager<ObjectPoolManager>.Instance.PrewarmPrefab(pf, count);
                }
                //Also prepare pool for explosions
                Bullet b = pf.GetComponent<Bullet>();
                // A prefab that is already pooled is skipped, so weapons sharing a bullet or
                // explosion prewarm it once. An object tagged Player must exist at Start.
                if (b && !Manager<ObjectPoolManager>.Instance.HasPool(b.explosionPrefab))
                {
                    Manager<ObjectPoolManager>.Instance.PrewarmPrefab(b.explosionPrefab, count);
                }
            }
        }

     
	}
}
