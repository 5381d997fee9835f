/*
 * Merges every SkinnedMeshRenderer under a GameObject into one renderer on that object, and runs
 * on Start for the object it sits on. It first sets all MeshRenderers to cast shadows but not
 * receive them. It then collects each skinned renderer's materials, submeshes and bones in order,
 * removes the old renderers, and builds one combined mesh from those parts.
 */
using UnityEngine;
using PNet;
using System.Collections.Generic;
using System.Security.Cryptography;

[AddComponentMenu("MeshTools/My Combine Skinned Mesh")]
public class MyCombineSkinnedMesh : MonoBehaviour
{
	public bool generateTriangleStrips = true;

    void Start()
	{
        OptimizeCommonObjectSkinnedMeshModel(this.gameObject);
	}

    public static GameObject OptimizeCommonObjectSkinnedMeshModel(GameObject newObject)
	{
		List<CombineInstance> combineInstances = new List<CombineInstance>();
	    List<Material> materials = new List<Material>();
		List<Transform> bones = new List<Transform>();
		
		Component[] meshRenderers = newObject.GetComponentsInChildren(typeof(MeshRenderer));
	    MeshRenderer meshRenderer;
		foreach (Component mrComponent in meshRenderers)
		{		      
			meshRenderer = (MeshRenderer)mrComponent;
            meshRenderer.castShadows = true;
            meshRenderer.receiveShadows = false;
		}

        Component[] skinMesh = newObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
		if (skinMesh.Length == 0)
		{
			return newObject;
		}
		
		SkinnedMeshRenderer smr;	
		foreach (Component smrComponent in skinMesh)
		{
			smr = (SkinnedMeshRenderer)smrComponent;
			materials.AddRange(smr.sharedMaterials);
			for (int sub = 0; sub < smr.sharedMesh.subMeshCount; sub++)
			{
				CombineInstance ci = new CombineInstance();
				ci.mesh = smr.sharedMesh;
				ci.subMeshIndex = sub;
				combineInstances.Add(ci);
			}

			bones.AddRange(smr.bones);

			// DestroyImmediate rather than Destroy: a renderer on the root object itself must be
			// gone before AddComponent below adds the new one, and a deferred destroy would not
			// ensure that.
			DestroyImmediate(smr);

		}
		
		SkinnedMeshRenderer skinMR = newObject.AddComponent<SkinnedMeshRenderer>();
		skinMR.sharedMesh = new Mesh ();
		// With mergeSubMeshes false, each CombineInstance stays its own submesh, in the order the
		// materials were appended. With useMatrices false, no transforms are applied, so vertices
		// stay in each source mesh's own space.
		skinMR.sharedMesh.CombineMeshes(combineInstances.ToArray(), false, false);
		skinMR.bones = bones.ToArray();
		skinMR.sharedMaterials = materials.ToArray();
        skinMR.receiveShadows = false;
        skinMR.castShadows = true;
		return newObject;
	}


  }
