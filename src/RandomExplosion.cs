/*
 * An explosion whose apogeeAfter is copied from the Explosion on each object that RandomInstance
 * reports through its InstanceCreated event, which is subscribed in Awake.
 */
using UnityEngine;

[RequireComponent (typeof(RandomInstance))]
public class RandomExplosion : Explosion {

	protected override void Awake() {
        base.Awake();

        RandomInstance randomInstance = GetComponent<RandomInstance>();
        randomInstance.InstanceCreated += new RandomInstance.InstanceCreatedHandler(InstanceCreated);
    }

    private void InstanceCreated(GameObject go) {

        apogeeAfter = go.GetComponent<Explosion>().apogeeAfter;
    }
}
