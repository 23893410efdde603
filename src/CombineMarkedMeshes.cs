/*
 * Merges the meshes listed by MeshesToCombine components in this hierarchy into one mesh on this
 * object and hides the source renderers. The result has one submesh per material of this object's
 * own MeshRenderer. Source meshes are sorted into per-material lists by matching material names,
 * and each list is flattened into one mesh. Those meshes then become the submeshes, in material
 * order. Combine runs once, from Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombineMarkedMeshes : MonoBehaviour
{
    public CombineMarkedMeshes()
    {
    }

    // Use this for initialization
    void Start()
    {
        Combine();
    }

    public void Combine()
    {   
        Transform myTransform = transform;

        MeshRenderer r = GetComponent<MeshRenderer>();
        int numSubs = r.sharedMaterials.Length;

        // combines[i] gathers the pieces that are drawn with r.sharedMaterials[i].
        List<List<CombineInstance>> combines = new List<List<CombineInstance>>();
        for(int i=0; i<numSubs; ++i)
            combines.Add(new List<CombineInstance>());

        //lists array are in order of randerer's materials

        foreach(MeshesToCombine mtc in GetComponentsInChildren<MeshesToCombine>())
        {
            foreach(GameObject go in mtc.toCombine)
            {
                CombineInstance combine = new CombineInstance();

                MeshFilter goFilter = go.GetComponent<MeshFilter>();
                MeshRenderer goRenderer = go.GetComponent<MeshRenderer>();

                for(int i=0; i<numSubs; ++i)
                {
                    // Only the source's first material is compared, and only by name. With
                    // materials [Rock, Grass], a source whose first material is named Grass goes
                    // to list 1.
                    if(goRenderer.sharedMaterials[0].name == r.sharedMaterials[i].name)
                    {
                        combine.mesh = goFilter.sharedMesh;

                        //convert from toCombine's local to this' local
                        combine.transform = myTransform.worldToLocalMatrix * go.transform.localToWorldMatrix;

                        combines[i].Add(combine);
                    }
                }

                //turn off the renderer of the toCombine
                goFilter.GetComponent<Renderer>().enabled = false;
            }
        }

        MeshFilter filter = GetComponent<MeshFilter>();
        filter.mesh.subMeshCount = numSubs;

        List<CombineInstance> subs = new List<CombineInstance>();
        Mesh resultMesh = new Mesh();

        for(int i=0; i<numSubs; ++i)
        {
            Mesh m = new Mesh();
            m.CombineMeshes(combines[i].ToArray());
            CombineInstance subMesh = new CombineInstance();
            subMesh.mesh = m;
            subs.Add(subMesh);
        }
   
        // mergeSubMeshes false keeps each list as its own submesh, so submesh i lines up with
        // material i. useMatrices is false because the transforms were already applied when each
        // list was combined.
        resultMesh.CombineMeshes(subs.ToArray(), false, false);
        filter.mesh = resultMesh;
    }
}
