/*
 * When the event starts, places a display-only copy of the slot's launcher missile at this object.
 * The guidance script, rigidbody and collider are destroyed so the copy neither flies nor
 * collides. Nothing happens unless the slot holds a BasicLauncher.
 */
using UnityEngine;

public class TESpawnPlayerRocket : TimelineEvent
{
    public WeaponSlot weaponSlot;

    public override void StartEvent(int actionId)
    {
        BasicLauncher weapon = weaponSlot.Weapon as BasicLauncher;
        if( weapon != null ) {
            GameObject prefab = weapon.misslePrefab;
            GameObject rocket = Instantiate( prefab ) as GameObject;
            Destroy( rocket.GetComponent<GuidedMissle>() );
            Destroy( rocket.GetComponent<Rigidbody>() );
            Destroy( rocket.GetComponent<Collider>() );
            rocket.transform.parent = TransformCached;
            rocket.transform.localPosition = Vector3.zero;
            rocket.transform.localRotation = Quaternion.identity;
        }
    }

    public override void EditorStartEvent(int actionId) { 
        
    }

    public void OnDrawGizmos() {
        // In the editor, a red sphere of radius 10 marks where the rocket appears.
        Gizmos.color = Color.red;
        Gizmos.DrawSphere( transform.position, 10f );
    }

}
