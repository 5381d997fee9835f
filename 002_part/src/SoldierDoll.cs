/*
 * Assembles a soldier doll GameObject from configuration data. A base model is instantiated first,
 * then each suit part is handled by its binding type: rigid parts are cloned under a bone found by
 * name, and skinned parts add their submeshes, bones, bindposes and materials to four lists passed
 * by ref. Once all parts are in, the caller bakes those lists into one SkinnedMeshRenderer, sets
 * shadow and outline settings, then attaches animation clips. The by-id path loads from resource
 * groups named after the character with "_base" and "_suit" appended; the DollData path loads
 * editor asset paths. A separate helper resets shader team, environment and emission values on
 * every renderer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoldierDoll
{
    /// <summary>
    /// Groups every animation name that should share one animation resource, so that resource's
    /// clip can be registered once under each of those names.
    /// </summary>
    private class AnimMap
    {
        public string animResName = string.Empty;

        public List<string> animNameList = new List<string>();

        public AnimMap(string strName, List<string> list)
        {
            this.animResName = strName;
            // The list is stored by reference, not copied, so names the caller adds to its own
            // reference later also appear in this map.
            this.animNameList = list;
        }
    }

    /// <summary>
    /// Writes the same team color, base color and emission to every material of every MeshRenderer
    /// and SkinnedMeshRenderer under obj, including inactive children; a null obj does nothing.
    /// </summary>
    public static void ResfeshDefaultColor(GameObject obj)
    {
        if (obj != null)
        {
            // The team color is fixed here, while base color and emission come from the map
            // settings when a GirdManager exists and otherwise stay white and 0.8.
            Color teamcolor = new Color(0f, 0.44705883f, 0.8980392f, 1f);
            Component[] componentsInChildren = obj.GetComponentsInChildren(typeof(MeshRenderer), true);
            float emission = 0.8f;
            Color defaultcolor = Color.white;
            if (GirdManager.Mgr != null)
            {
                emission = GirdManager.Mgr.InitMapInfoObj.mSoldierEmissive;
                defaultcolor = GirdManager.Mgr.InitMapInfoObj.mEnvironmentColor;
            }
            Component[] array = componentsInChildren;
            for (int i = 0; i < array.Length; i++)
            {
                MeshRenderer meshRenderer = (MeshRenderer)array[i];
                // Reading Renderer.materials gives this renderer its own material instances, so
                // these writes touch only this renderer and not the shared assets.
                Material[] materials = meshRenderer.renderer.materials;
                for (int j = 0; j < materials.Length; j++)
                {
                    Material material = materials[j];
                    material.SetColor("_TeamColor", teamcolor);
                    material.SetColor("_Color", defaultcolor);
                    material.SetFloat("_Emission", emission);
                }
            }
            // The generic call returns SkinnedMeshRenderer[], which array covariance lets the
            // Component[] variable hold; each element is cast back below.
            componentsInChildren = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            Component[] array2 = componentsInChildren;
            for (int i = 0; i < array2.Length; i++)
            {
                SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)array2[i];
                Material[] materials = skinnedMeshRenderer.renderer.materials;
                for (int j = 0; j < materials.Length; j++)
                {
                    Material material = materials[j];
                    material.SetColor("_TeamColor", teamcolor);
                    material.SetColor("_Color", defaultcolor);
                    material.SetFloat("_Emission", emission);
                }
            }
        }
    }

    /// <summary>
    /// Builds a doll from the GameConf entry for id using its first suit only. Returns null and
    /// logs an error when the config or suit is missing. The base comes from
    /// "&lt;CharacterName&gt;_base" and the parts from "&lt;CharacterName&gt;_suit".
    /// </summary>
    public static GameObject CreateSoldierDollById_CombineRes(int id)
    {
        DollDataCore solconf = GameConf.Instance.GetSoldierDollConfigByID(id);
        if (solconf == null)
        {
            HLog.LogError(" SoldierDoll: Could not find SoldierDollConfig ID: " + id);
            return null;
        }
        DollDataSuit datesuitskin = null;
        // An empty suit list leaves datesuitskin null, which falls into the error return below.
        if (solconf.m_SuitsList.Count > 0)
        {
            datesuitskin = solconf.m_SuitsList[0];
        }
        if (datesuitskin == null)
        {
            HLog.LogError(" SoldierDoll: Could not find SUIT by SoldierDollConfig ID: " + id);
            return null;
        }
        GameObject newObject = null;
        // These four lists are filled in parallel: the base's entries come first, then each
        // skinned part's in suit order. They are read together when the combined renderer is built
        // below.
        List<Material> materialList = new List<Material>();
        List<Transform> boneList = new List<Transform>();
        List<CombineInstance> combineInstanceList = new List<CombineInstance>();
        List<Matrix4x4> bindposeList = new List<Matrix4x4>();
        // A null return means the base could not be loaded. Every part then only logs an error,
        // and no lists are filled.
        newObject = SoldierDoll.CreateSoldierBase2_CombineRes(solconf, datesuitskin.m_baseMaterialName, ref combineInstanceList, ref boneList, ref bindposeList, ref materialList);
        for (int i = 0; i < datesuitskin.m_Parts.Count; i++)
        {
            DollDatePart pc = datesuitskin.m_Parts[i];
            string partName = pc.m_PartName;
            string materialName = pc.m_materialName;
            // Base entries are skipped because the base was already instantiated from the
            // character's "_base" resource above.
            if (pc.m_type == DollPartType.Base)
            {
                continue;
            }
            switch (pc.m_bindingType)
            {
                case DollPartBindingType.Combine:
                    if (newObject == null)
                    {
                        HLog.LogError(" CreateSoldierDollById: base is null: " + pc.m_resourceName);
                    }
                    else
                    {
                        SoldierDoll.CombineLocal_CombineRes(newObject, pc, solconf);
                    }
                    break;
                case DollPartBindingType.Skinned:
                    if (newObject == null)
                    {
                        HLog.LogError(" CreateSoldierDollById: base is null: " + pc.m_resourceName);
                    }
                    else
                    {
                        SoldierDoll.CombineSkinedMesh2_CombineRes(newObject, pc, solconf, ref combineInstanceList, ref boneList, ref bindposeList, ref materialList);
                    }
                    break;
            }
        }
        // Entries are added only after a base was created or while newObject is non-null, so a
        // non-zero count means newObject is set here.
        if (combineInstanceList.Count > 0)
        {
            // The base's active skinned renderers were destroyed while harvesting, so this
            // normally finds none and adds a fresh renderer on the root, where
            // OptimizeSkinnedMeshModel looks for it.
            SkinnedMeshRenderer skinnedMeshRenderer = newObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinnedMeshRenderer == null)
            {
                skinnedMeshRenderer = newObject.AddComponent<SkinnedMeshRenderer>();
            }
            skinnedMeshRenderer.sharedMesh = new Mesh();
            // Passing false, false keeps each CombineInstance as its own submesh and ignores
            // transforms. Submesh i of the result therefore draws with materialList[i], and
            // vertices are taken as stored in each source mesh.
            skinnedMeshRenderer.sharedMesh.CombineMeshes(combineInstanceList.ToArray(), false, false);
            skinnedMeshRenderer.bones = boneList.ToArray();
            skinnedMeshRenderer.sharedMesh.bindposes = bindposeList.ToArray();
            skinnedMeshRenderer.sharedMaterials = materialList.ToArray();
        }
        // Returns null only when newObject is null, and in that case the animation step is
        // skipped.
        newObject = SoldierDoll.OptimizeSkinnedMeshModel(newObject);
        if (newObject != null)
        {
            newObject = SoldierDoll.CombineAnim_CombineRes(newObject, solconf);
        }
        ResManager.SetHiccupShader(newObject);
        return newObject;
    }

    /// <summary>
    /// Builds a doll from an in-memory DollData and the suit at iSuitIndex, loading every asset by
    /// editor path through Resources.LoadAssetAtPath. It returns null for an index outside the suit
    /// list. Example: with two suits, 2 or -1 returns null and 1 builds the second.
    /// </summary>
    [ExecuteInEditMode]
    public static GameObject CreateSoldierDollByDollData(DollData dollData, int iSuitIndex)
    {
        if (iSuitIndex >= dollData.m_SuitsList.Count || iSuitIndex < 0)
        {
            return null;
        }
        DollDataSuit datesuitskin = dollData.m_SuitsList[iSuitIndex];
        GameObject newObject = null;
        List<Material> materialList = new List<Material>();
        List<Transform> boneList = new List<Transform>();
        List<CombineInstance> combineInstanceList = new List<CombineInstance>();
        List<Matrix4x4> bindposeList = new List<Matrix4x4>();
        newObject = SoldierDoll.CreateSoldierBase(dollData.m_BasePart, datesuitskin.m_baseMaterialName, ref combineInstanceList, ref boneList, ref bindposeList, ref materialList);
        // Unlike the by-id path, parts of type Base are not skipped here; each part goes only by
        // its binding type.
        foreach (DollDatePart datepart in datesuitskin.m_Parts)
        {
            switch (datepart.m_bindingType)
            {
                case DollPartBindingType.Combine:
                    if (newObject == null)
                    {
                        HLog.LogError(" CreateSoldierDollById: base is null: " + datepart.m_PartName);
                    }
                    else
                    {
                        SoldierDoll.CombineLocal(newObject, datepart);
                    }
                    break;
                case DollPartBindingType.Skinned:
                    if (newObject == null)
                    {
                        HLog.LogError(" CreateSoldierDollById: base is null: " + datepart.m_PartName);
                    }
                    else
                    {
                        SoldierDoll.CombineSkinedMesh(newObject, datepart, ref combineInstanceList, ref boneList, ref bindposeList, ref materialList);
                    }
                    break;
            }
        }
        if (combineInstanceList.Count > 0)
        {
            SkinnedMeshRenderer skinnedMeshRenderer = newObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinnedMeshRenderer == null)
            {
                skinnedMeshRenderer = newObject.AddComponent<SkinnedMeshRenderer>();
            }
            skinnedMeshRenderer.sharedMesh = new Mesh();
            skinnedMeshRenderer.sharedMesh.CombineMeshes(combineInstanceList.ToArray(), false, false);
            skinnedMeshRenderer.bones = boneList.ToArray();
            skinnedMeshRenderer.sharedMesh.bindposes = bindposeList.ToArray();
            skinnedMeshRenderer.sharedMaterials = materialList.ToArray();
        }
        newObject = SoldierDoll.OptimizeSkinnedMeshModel(newObject);
        // CombineAnim returns newObject unchanged when it is null, so a failed base load yields
        // null.
        return SoldierDoll.CombineAnim(newObject, dollData);
    }

    /// <summary>
    /// Gives every active MeshRenderer and SkinnedMeshRenderer under obj its own new copy of mat,
    /// set through the renderer's material property. Nothing happens when obj or mat is null.
    /// </summary>
    [ExecuteInEditMode]
    public static void SetMaterial(GameObject obj, Material mat)
    {
        if (obj != null && mat != null)
        {
            Type t = typeof(MeshRenderer);
            // Without the includeInactive flag, renderers on inactive children keep their old
            // material.
            Component[] array = obj.GetComponentsInChildren(t);
            for (int i = 0; i < array.Length; i++)
            {
                MeshRenderer meshRenderer = (MeshRenderer)array[i];
                // A separate copy per renderer means later SetFloat/SetColor calls on one renderer
                // do not change the others or the source material.
                meshRenderer.material = new Material(mat);
            }
            Type type = typeof(SkinnedMeshRenderer);
            Component[] array2 = obj.GetComponentsInChildren(type);
            for (int i = 0; i < array2.Length; i++)
            {
                SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)array2[i];
                skinnedMeshRenderer.material = new Material(mat);
            }
        }
    }

    /// <summary>
    /// Instantiates the base part from an editor asset path and moves each active skinned
    /// renderer's submeshes, matching bones, bindposes and materials into the ref lists. It then
    /// destroys those renderers so only the combined one will draw. It returns null when the part
    /// is not of type Base or the asset does not load.
    /// </summary>
    [ExecuteInEditMode]
    private static GameObject CreateSoldierBase(DollDatePart confBase, string materialPath, ref List<CombineInstance> combineInstances, ref List<Transform> bones, ref List<Matrix4x4> bindposes, ref List<Material> materials)
    {
        if (confBase.m_type != DollPartType.Base)
        {
            return null;
        }
        GameObject original = (GameObject)Resources.LoadAssetAtPath(confBase.m_resourceName, typeof(GameObject));
        if (original != null)
        {
            GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original);
            gameObject.transform.localScale = confBase.m_scale;
            // The override material is applied before harvesting, so the sharedMaterials collected
            // below are the per-renderer copies made by SetMaterial.
            if (materialPath.Length > 0)
            {
                Material mat = (Material)Resources.LoadAssetAtPath(materialPath, typeof(Material));
                SoldierDoll.SetMaterial(gameObject, mat);
            }
            // All transforms of the new instance are gathered once; bones are matched against them
            // by name so the combined renderer points at this instance's skeleton, not the
            // prefab's.
            Transform[] componentsInChildren = gameObject.GetComponentsInChildren<Transform>();
            Component[] componentsInChildren2 = gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
            if (componentsInChildren2.Length > 0)
            {
                Component[] array = componentsInChildren2;
                for (int i = 0; i < array.Length; i++)
                {
                    SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)array[i];
                    materials.AddRange(skinnedMeshRenderer.sharedMaterials);
                    // One CombineInstance per submesh, with subMeshIndex selecting it; a mesh with
                    // 3 submeshes adds 3 entries, lined up with the 3 sharedMaterials added just
                    // above.
                    for (int j = 0; j < skinnedMeshRenderer.sharedMesh.subMeshCount; j++)
                    {
                        CombineInstance item = default(CombineInstance);
                        item.mesh = skinnedMeshRenderer.sharedMesh;
                        item.subMeshIndex = j;
                        combineInstances.Add(item);
                    }
                    // Each renderer bone is replaced by the first transform in hierarchy order
                    // with the same name. A bone with no same-named transform is not added.
                    Transform[] bones2 = skinnedMeshRenderer.bones;
                    for (int k = 0; k < bones2.Length; k++)
                    {
                        Transform transform = bones2[k];
                        for (int l = 0; l < componentsInChildren.Length; l++)
                        {
                            Transform transform2 = componentsInChildren[l];
                            if (transform2.name == transform.name)
                            {
                                bones.Add(transform2);
                                break;
                            }
                        }
                    }
                    // Bindposes are appended whole, in the mesh's own order.
                    bindposes.AddRange(skinnedMeshRenderer.sharedMesh.bindposes);
                    // DestroyImmediate removes the renderer at once rather than at frame end, so
                    // later GetComponentInChildren calls in the caller no longer see it.
                    UnityEngine.Object.DestroyImmediate(skinnedMeshRenderer);
                }
            }
            return gameObject;
        }
        return null;
    }

    /// <summary>
    /// Same harvesting as CreateSoldierBase, but the base asset is loaded through ResManager by the
    /// part's asset ID, and the override material is loaded the same way when partMaterial is
    /// non-empty.
    /// </summary>
    private static GameObject CreateSoldierBase2(DollPartConfig confBase, string partMaterial, ref List<CombineInstance> combineInstances, ref List<Transform> bones, ref List<Matrix4x4> bindposes, ref List<Material> materials)
    {
        if (confBase.GetDollPartType() != DollPartType.Base)
        {
            return null;
        }
        UnityEngine.Object @object = ResManager.Instance.LoadMainAsset(confBase.m_assetID);
        if (@object != null)
        {
            GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(@object);
            gameObject.transform.localScale = confBase.m_scale;
            if (partMaterial.Length > 0)
            {
                Material mat = (Material)ResManager.Instance.LoadMainAsset(partMaterial);
                SoldierDoll.SetMaterial(gameObject, mat);
            }
            Transform[] componentsInChildren = gameObject.GetComponentsInChildren<Transform>();
            Component[] componentsInChildren2 = gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
            if (componentsInChildren2.Length > 0)
            {
                Component[] array = componentsInChildren2;
                for (int i = 0; i < array.Length; i++)
                {
                    SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)array[i];
                    materials.AddRange(skinnedMeshRenderer.sharedMaterials);
                    for (int j = 0; j < skinnedMeshRenderer.sharedMesh.subMeshCount; j++)
                    {
                        CombineInstance item = default(CombineInstance);
                        item.mesh = skinnedMeshRenderer.sharedMesh;
                        item.subMeshIndex = j;
                        combineInstances.Add(item);
                    }
                    Transform[] bones2 = skinnedMeshRenderer.bones;
                    for (int k = 0; k < bones2.Length; k++)
                    {
                        Transform transform = bones2[k];
                        for (int l = 0; l < componentsInChildren.Length; l++)
                        {
                            Transform transform2 = componentsInChildren[l];
                            if (transform2.name == transform.name)
                            {
                                bones.Add(transform2);
                                break;
                            }
                        }
                    }
                    bindposes.AddRange(skinnedMeshRenderer.sharedMesh.bindposes);
                    UnityEngine.Object.DestroyImmediate(skinnedMeshRenderer);
                }
            }
            return gameObject;
        }
        return null;
    }

    /// <summary>
    /// Same harvesting as CreateSoldierBase, but no part type is checked: the base is the
    /// "&lt;CharacterName&gt;_base" resource, scaled by the config's base part.
    /// </summary>
    private static GameObject CreateSoldierBase2_CombineRes(DollDataCore dollConf, string partMaterial, ref List<CombineInstance> combineInstances, ref List<Transform> bones, ref List<Matrix4x4> bindposes, ref List<Material> materials)
    {
        // An empty character name returns null without logging; a name whose resource fails to
        // load logs the name and returns null.
        if (dollConf.m_CharacterName.Length > 0)
        {
            GameObject result = null;
            UnityEngine.Object @object = ResManager.Instance.LoadMainAsset(dollConf.m_CharacterName + "_base");
            if (@object != null)
            {
                result = (GameObject)UnityEngine.Object.Instantiate(@object);
                result.transform.localScale = dollConf.m_BasePart.m_scale;
                if (partMaterial.Length > 0)
                {
                    Material mat = (Material)ResManager.Instance.LoadMainAsset(partMaterial);
                    SoldierDoll.SetMaterial(result, mat);
                }
                Transform[] componentsInChildren = result.GetComponentsInChildren<Transform>();
                Component[] componentsInChildren2 = result.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
                if (componentsInChildren2.Length > 0)
                {
                    Component[] array = componentsInChildren2;
                    for (int i = 0; i < array.Length; i++)
                    {
                        SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)array[i];
                        materials.AddRange(skinnedMeshRenderer.sharedMaterials);
                        for (int j = 0; j < skinnedMeshRenderer.sharedMesh.subMeshCount; j++)
                        {
                            CombineInstance item = default(CombineInstance);
                            item.mesh = skinnedMeshRenderer.sharedMesh;
                            item.subMeshIndex = j;
                            combineInstances.Add(item);
                        }
                        Transform[] bones2 = skinnedMeshRenderer.bones;
                        for (int k = 0; k < bones2.Length; k++)
                        {
                            Transform transform = bones2[k];
                            for (int l = 0; l < componentsInChildren.Length; l++)
                            {
                                Transform transform2 = componentsInChildren[l];
                                if (transform2.name == transform.name)
                                {
                                    bones.Add(transform2);
                                    break;
                                }
                            }
                        }
                        bindposes.AddRange(skinnedMeshRenderer.sharedMesh.bindposes);
                        UnityEngine.Object.DestroyImmediate(skinnedMeshRenderer);
                    }
                }
                return result;
            }
            HLog.Log("CreateSoldierBase2_CombineRes LoadMainAsset Error Name : " + dollConf.m_CharacterName + "_base");
        }
        return null;
    }

    /// <summary>
    /// Clones a rigid part under the first base transform whose name equals the part's bone name,
    /// applying the configured offset, rotation and scale. If no transform matches, nothing is
    /// attached. Either way the temporary load instance is destroyed.
    /// </summary>
    [ExecuteInEditMode]
    private static void CombineLocal(GameObject baseObj, DollDatePart confPart)
    {
        UnityEngine.Object @object = Resources.LoadAssetAtPath(confPart.m_resourceName, typeof(GameObject));
        if (@object == null)
        {
            return;
        }
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(@object);
        if (confPart.m_materialName.Length > 0)
        {
            Material mat = (Material)Resources.LoadAssetAtPath(confPart.m_materialName, typeof(Material));
            SoldierDoll.SetMaterial(gameObject, mat);
        }
        // The search runs over the base's transforms, so a part can only attach to bones of the
        // base model and not to other parts.
        Transform[] componentsInChildren = baseObj.GetComponentsInChildren<Transform>();
        Transform[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            Transform transform = array[i];
            if (transform.name == confPart.m_boneName)
            {
                // The attached copy is cloned from the temporary instance, not the asset, so it
                // carries the material set just above.
                GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject, Vector3.zero, Quaternion.identity);
                // The local values are set after parenting, so the final placement is exactly the
                // configured offset, Euler rotation in degrees and scale relative to the bone.
                gameObject2.transform.parent = transform;
                gameObject2.transform.localPosition = confPart.m_offset;
                gameObject2.transform.localRotation = Quaternion.Euler(confPart.m_rotation);
                gameObject2.transform.localScale = confPart.m_scale;
                Component[] componentsInChildren2 = gameObject2.GetComponentsInChildren(typeof(Animation));
                Component[] array2 = componentsInChildren2;
                for (int j = 0; j < array2.Length; j++)
                {
                    Animation animation = (Animation)array2[j];
                    // Animation components with no clips are removed from the attached copy;
                    // components that have clips are kept.
                    if (animation.GetClipCount() == 0)
                    {
                        UnityEngine.Object.DestroyImmediate(animation);
                    }
                }
                break;
            }
        }
        // The temporary instance is destroyed in every case once a load succeeds, whether or not a
        // bone matched.
        UnityEngine.Object.DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Same attachment as the editor overload, but the part and its optional material load through
    /// ResManager by asset ID, and rotation comes from m_rot.
    /// </summary>
    private static void CombineLocal(GameObject baseObj, DollPartConfig confPart, string partMaterial)
    {
        UnityEngine.Object @object = ResManager.Instance.LoadMainAsset(confPart.m_assetID);
        if (@object == null)
        {
            return;
        }
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(@object);
        if (partMaterial.Length > 0)
        {
            Material mat = (Material)ResManager.Instance.LoadMainAsset(partMaterial);
            SoldierDoll.SetMaterial(gameObject, mat);
        }
        Transform[] componentsInChildren = baseObj.GetComponentsInChildren<Transform>();
        Transform[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            Transform transform = array[i];
            if (transform.name == confPart.m_boneName)
            {
                GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject, Vector3.zero, Quaternion.identity);
                gameObject2.transform.parent = transform;
                gameObject2.transform.localPosition = confPart.m_offset;
                gameObject2.transform.localRotation = Quaternion.Euler(confPart.m_rot);
                gameObject2.transform.localScale = confPart.m_scale;
                Component[] componentsInChildren2 = gameObject2.GetComponentsInChildren(typeof(Animation));
                Component[] array2 = componentsInChildren2;
                for (int j = 0; j < array2.Length; j++)
                {
                    Animation animation = (Animation)array2[j];
                    if (animation.GetClipCount() == 0)
                    {
                        UnityEngine.Object.DestroyImmediate(animation);
                    }
                }
                break;
            }
        }
        UnityEngine.Object.DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Same attachment as the editor overload, but the part prefab and its optional material both
    /// come from the "&lt;CharacterName&gt;_suit" resource group.
    /// </summary>
    private static void CombineLocal_CombineRes(GameObject baseObj, DollDatePart confPart, DollDataCore solconf)
    {
        UnityEngine.Object @object = ResManager.Instance.Load(solconf.m_CharacterName + "_suit", confPart.m_resourceName);
        if (@object == null)
        {
            return;
        }
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(@object);
        if (confPart.m_materialName.Length > 0)
        {
            Material mat = (Material)ResManager.Instance.Load(solconf.m_CharacterName + "_suit", confPart.m_materialName);
            SoldierDoll.SetMaterial(gameObject, mat);
        }
        Transform[] componentsInChildren = baseObj.GetComponentsInChildren<Transform>();
        Transform[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            Transform transform = array[i];
            if (transform.name == confPart.m_boneName)
            {
                GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject, Vector3.zero, Quaternion.identity);
                gameObject2.transform.parent = transform;
                gameObject2.transform.localPosition = confPart.m_offset;
                gameObject2.transform.localRotation = Quaternion.Euler(confPart.m_rotation);
                gameObject2.transform.localScale = confPart.m_scale;
                Component[] componentsInChildren2 = gameObject2.GetComponentsInChildren(typeof(Animation));
                Component[] array2 = componentsInChildren2;
                for (int j = 0; j < array2.Length; j++)
                {
                    Animation animation = (Animation)array2[j];
                    if (animation.GetClipCount() == 0)
                    {
                        UnityEngine.Object.DestroyImmediate(animation);
                    }
                }
                break;
            }
        }
        UnityEngine.Object.DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Replaces any Animation on baseObj with a new one, then, for each key i, loads the asset at
    /// dollAnimPairsValue[i] and adds its clip under the name dollAnimPairsKey[i]. Example: keys
    /// ["run"] and values ["anims/run01"] register run01's clip as "run". The value list must be at
    /// least as long as the key list; paths that fail to load are skipped.
    /// </summary>
    private static GameObject CombineAnim(GameObject baseObj, List<string> dollAnimPairsKey, List<string> dollAnimPairsValue)
    {
        Animation animation = baseObj.GetComponent<Animation>();
        if (animation != null)
        {
            UnityEngine.Object.DestroyImmediate(animation);
        }
        animation = baseObj.AddComponent<Animation>();
        // playAutomatically is turned off so no clip plays until the caller asks for one.
        animation.playAutomatically = false;
        for (int i = 0; i < dollAnimPairsKey.Count; i++)
        {
            string text = dollAnimPairsKey[i];
            string path = dollAnimPairsValue[i];
            UnityEngine.Object @object = ResManager.Instance.LoadMainAsset(path);
            if (!(@object == null))
            {
                GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(@object);
                // The loaded asset is instantiated only to read its Animation's default clip; the
                // instance is destroyed straight after.
                animation.AddClip(gameObject.animation.clip, text);
                UnityEngine.Object.DestroyImmediate(gameObject);
            }
        }
        return baseObj;
    }

    /// <summary>
    /// Renames the clips already on the base model's Animation to the fixed animation names in
    /// config, so one clip can serve several names. Does nothing but log a warning when the base
    /// has no Animation component.
    /// </summary>
    private static GameObject CombineAnim_CombineRes(GameObject baseObj, DollDataCore solConf)
    {
        Animation animation = baseObj.GetComponent<Animation>();
        if (animation != null)
        {
            List<AnimMap> mapList = new List<AnimMap>();
            // m_FixedAnimNames and m_aniResList are read in parallel. Example: names [Idle, Run,
            // Wait] with resources [a, b, a] group into two maps in first-seen order, a:{Idle,
            // Wait} and b:{Run}. A repeated name for the same resource is stored once.
            for (int i = 0; i < solConf.m_FixedAnimNames.Count; i++)
            {
                string animName = DollData.FixedAnimNameStrings[(int)solConf.m_FixedAnimNames[i]];
                string animResName = solConf.m_aniResList[i];
                List<string> nameList = null;
                int mapIndex = 0;
                // mapIndex ends equal to mapList.Count when no map has this resource, which
                // selects the new-map branch below.
                foreach (AnimMap map in mapList)
                {
                    if (map.animResName == animResName)
                    {
                        break;
                    }
                    mapIndex++;
                }
                if (mapIndex < mapList.Count)
                {
                    nameList = mapList[mapIndex].animNameList;
                    if (!nameList.Contains(animName))
                    {
                        nameList.Add(animName);
                    }
                }
                else
                {
                    nameList = new List<string>();
                    nameList.Add(animName);
                    mapList.Add(new AnimMap(animResName, nameList));
                }
            }
            // The resource names are then overwritten with the names of the Animation's states in
            // enumeration order: state 0 renames map 0, and so on. This relies on the model's
            // clips being stored in the same order as resources first appear in config. Extra
            // states are left alone, and extra maps keep their config name.
            int stateIndex = 0;
            foreach (AnimationState animationState in animation)
            {
                if (stateIndex < mapList.Count)
                {
                    mapList[stateIndex].animResName = animationState.name;
                }
                stateIndex++;
            }
            foreach (AnimMap map in mapList)
            {
                for (int j = 0; j < map.animNameList.Count; j++)
                {
                    // A map whose name matches no state, such as an extra map that kept its config
                    // name, only logs a warning for each of its animation names.
                    if (animation[map.animResName] != null)
                    {
                        animation.AddClip(animation[map.animResName].clip, map.animNameList[j]);
                    }
                    else
                    {
                        HLog.LogWarning("Can not find map.animResName:" + map.animResName + " in mainAnim!!!");
                    }
                }
            }
            // Removal runs after all copies are added, so a clip shared by several maps or names
            // is still present when each copy is made.
            foreach (AnimMap map in mapList)
            {
                if (animation[map.animResName] != null)
                {
                    animation.RemoveClip(map.animResName);
                }
            }
            // With animateOnlyIfVisible set, the Animation is updated only while the doll is
            // visible.
            animation.animateOnlyIfVisible = true;
        }
        else
        {
            HLog.LogWarning("No Animation Component");
        }
        return baseObj;
    }

    /// <summary>
    /// Editor-path counterpart of CombineAnim_CombineRes: it replaces any Animation on baseObj with
    /// a new one and loads one clip per fixed name from the paired resource path. It returns
    /// baseObj as given when either argument is null.
    /// </summary>
    public static GameObject CombineAnim(GameObject baseObj, DollData dollData)
    {
        if (baseObj == null || dollData == null)
        {
            return baseObj;
        }
        Animation animation = baseObj.GetComponent<Animation>();
        if (animation != null)
        {
            UnityEngine.Object.DestroyImmediate(animation);
        }
        animation = baseObj.AddComponent<Animation>();
        animation.playAutomatically = false;
        // Stops at the shorter of the two lists. Example: 5 resources and 3 names register at most
        // 3 clips.
        for (int i = 0; i < dollData.m_aniResList.Count && i < dollData.m_FixedAnimNames.Count; i++)
        {
            // An entry of -1 is skipped before it can be used as an index into
            // FixedAnimNameStrings, and an empty resource path is skipped too.
            if ((int)dollData.m_FixedAnimNames[i] != -1)
            {
                string animName = DollData.FixedAnimNameStrings[(int)dollData.m_FixedAnimNames[i]];
                string animResName = dollData.m_aniResList[i];
                if (animResName.Length != 0)
                {
                    // When two entries map to the same name, the first one that loads is kept and
                    // later ones are ignored.
                    if (animation.GetClip(animName) == null)
                    {
                        GameObject animAsset = (GameObject)Resources.LoadAssetAtPath(animResName, typeof(GameObject));
                        if (!(animAsset == null))
                        {
                            GameObject animInstance = (GameObject)UnityEngine.Object.Instantiate(animAsset);
                            animation.AddClip(animInstance.animation.clip, animName);
                            UnityEngine.Object.DestroyImmediate(animInstance);
                        }
                    }
                }
            }
        }
        return baseObj;
    }

    /// <summary>
    /// Adds one skinned part from an editor asset path to the ref lists. It takes the first
    /// SkinnedMeshRenderer in the part, adds one CombineInstance per submesh, maps its bones by
    /// name onto the base skeleton, and appends its bindposes. It returns early without adding
    /// anything when the asset or renderer is missing.
    /// </summary>
    [ExecuteInEditMode]
    private static void CombineSkinedMesh(GameObject baseObj, DollDatePart confPart, ref List<CombineInstance> combineInstances, ref List<Transform> bones, ref List<Matrix4x4> bindposes, ref List<Material> materials)
    {
        UnityEngine.Object @object = Resources.LoadAssetAtPath(confPart.m_resourceName, typeof(GameObject));
        if (@object == null)
        {
            return;
        }
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(@object);
        SkinnedMeshRenderer skinnedMeshRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        Transform[] bones2 = gameObject.GetComponentsInChildren<Transform>();
        // Bones are looked up in the base's hierarchy, not the part's, so the combined renderer is
        // driven by the base skeleton.
        Transform[] bonestmp = baseObj.GetComponentsInChildren<Transform>();
        if (skinnedMeshRenderer == null)
        {
            return;
        }
        for (int i = 0; i < skinnedMeshRenderer.sharedMesh.subMeshCount; i++)
        {
            CombineInstance item = default(CombineInstance);
            item.mesh = skinnedMeshRenderer.sharedMesh;
            item.subMeshIndex = i;
            combineInstances.Add(item);
        }
        SkinnedMeshRenderer skinnedMeshRenderer2 = skinnedMeshRenderer as SkinnedMeshRenderer;
        Transform[] bones3 = skinnedMeshRenderer2.bones;
        for (int j = 0; j < bones3.Length; j++)
        {
            Transform transform = bones3[j];
            // The first base transform with a matching name wins; part bones absent from the base
            // are not added.
            for (int k = 0; k < bonestmp.Length; k++)
            {
                Transform transform2 = bonestmp[k];
                if (transform2.name == transform.name)
                {
                    bones.Add(transform2);
                    break;
                }
            }
        }
        bindposes.AddRange(skinnedMeshRenderer2.sharedMesh.bindposes);
        // Exactly one material entry is added per part, here a fresh copy of the loaded material.
        if (confPart.m_materialName.Length > 0)
        {
            Material original = (Material)Resources.LoadAssetAtPath(confPart.m_materialName, typeof(Material));
            materials.Add(new Material(original));
        }
        else
        {
            // When the part has no material name, a null entry still keeps this part's slot in the
            // material list.
            materials.Add((Material)null);
        }
        UnityEngine.Object.DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Same as CombineSkinedMesh but loads the part by asset ID through ResManager, logging a
    /// warning when it is missing. Bindposes are appended before the bones are mapped, which does
    /// not change the order inside either list.
    /// </summary>
    private static void CombineSkinedMesh2(GameObject baseObj, DollPartConfig confPart, string partMaterial, ref List<CombineInstance> combineInstances, ref List<Transform> bones, ref List<Matrix4x4> bindposes, ref List<Material> materials)
    {
        UnityEngine.Object @object = ResManager.Instance.LoadMainAsset(confPart.m_assetID);
        if (@object == null)
        {
            HLog.LogWarning("Cannot find asset :" + confPart.m_assetID);
            return;
        }
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(@object);
        SkinnedMeshRenderer skinnedMeshRenderer = baseObj.GetComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer skinnedMeshRenderer2 = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        Transform[] componentsInChildren = gameObject.GetComponentsInChildren<Transform>();
        Transform[] componentsInChildren2 = baseObj.GetComponentsInChildren<Transform>();
        if (skinnedMeshRenderer2 == null)
        {
            return;
        }
        for (int i = 0; i < skinnedMeshRenderer2.sharedMesh.subMeshCount; i++)
        {
            CombineInstance item = default(CombineInstance);
            item.mesh = skinnedMeshRenderer2.sharedMesh;
            item.subMeshIndex = i;
            combineInstances.Add(item);
        }
        bindposes.AddRange(skinnedMeshRenderer2.sharedMesh.bindposes);
        Transform[] bones2 = skinnedMeshRenderer2.bones;
        for (int j = 0; j < bones2.Length; j++)
        {
            Transform transform = bones2[j];
            for (int k = 0; k < componentsInChildren2.Length; k++)
            {
                Transform transform2 = componentsInChildren2[k];
                if (transform2.name == transform.name)
                {
                    bones.Add(transform2);
                    break;
                }
            }
        }
        if (partMaterial.Length > 0)
        {
            Material original = (Material)ResManager.Instance.LoadMainAsset(partMaterial);
            // Unlike the editor path, the loaded material is added as is, without making a copy.
            materials.Add(original);
        }
        else
        {
            HLog.Log("None Material.");
            materials.Add((Material)null);
        }
        UnityEngine.Object.DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Same as CombineSkinedMesh2 but the part and its optional material come from the
    /// "&lt;CharacterName&gt;_suit" resource group using the part's resource and material names.
    /// </summary>
    private static void CombineSkinedMesh2_CombineRes(GameObject baseObj, DollDatePart confPart, DollDataCore solConf, ref List<CombineInstance> combineInstances, ref List<Transform> bones, ref List<Matrix4x4> bindposes, ref List<Material> materials)
    {
        UnityEngine.Object @object = ResManager.Instance.Load(solConf.m_CharacterName + "_suit", confPart.m_resourceName);
        if (@object == null)
        {
            HLog.LogWarning("Cannot find asset :" + confPart.m_resourceName);
            return;
        }
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(@object);
        SkinnedMeshRenderer skinnedMeshRenderer = baseObj.GetComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer skinnedMeshRenderer2 = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        Transform[] componentsInChildren = gameObject.GetComponentsInChildren<Transform>();
        Transform[] componentsInChildren2 = baseObj.GetComponentsInChildren<Transform>();
        if (skinnedMeshRenderer2 == null)
        {
            return;
        }
        for (int i = 0; i < skinnedMeshRenderer2.sharedMesh.subMeshCount; i++)
        {
            CombineInstance item = default(CombineInstance);
            item.mesh = skinnedMeshRenderer2.sharedMesh;
            item.subMeshIndex = i;
            combineInstances.Add(item);
        }
        bindposes.AddRange(skinnedMeshRenderer2.sharedMesh.bindposes);
        Transform[] bones2 = skinnedMeshRenderer2.bones;
        for (int j = 0; j < bones2.Length; j++)
        {
            Transform transform = bones2[j];
            for (int k = 0; k < componentsInChildren2.Length; k++)
            {
                Transform transform2 = componentsInChildren2[k];
                if (transform2.name == transform.name)
                {
                    bones.Add(transform2);
                    break;
                }
            }
        }
        if (confPart.m_materialName.Length > 0)
        {
            Material original = (Material)ResManager.Instance.Load(solConf.m_CharacterName + "_suit", confPart.m_materialName);
            materials.Add(original);
        }
        else
        {
            HLog.Log("None Material.");
            materials.Add((Material)null);
        }
        UnityEngine.Object.DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Sets shadow flags and outline width on the finished doll and returns the same object. It
    /// logs and returns null when given null.
    /// </summary>
    [ExecuteInEditMode]
    public static GameObject OptimizeSkinnedMeshModel(GameObject newObject)
    {
        if (newObject == null)
        {
            HLog.Log("OptimizeSkinnedMeshModel: newObject is NULL!!!");
            return null;
        }
        List<CombineInstance> combineInstanceList = new List<CombineInstance>();
        List<Material> materialList = new List<Material>();
        List<Transform> boneList = new List<Transform>();
        List<Matrix4x4> bindposeList = new List<Matrix4x4>();
        // Only active MeshRenderers are visited; each casts shadows but does not receive them.
        Component[] componentsInChildren = newObject.GetComponentsInChildren(typeof(MeshRenderer));
        Component[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            MeshRenderer meshRenderer = (MeshRenderer)array[i];
            meshRenderer.castShadows = true;
            meshRenderer.receiveShadows = false;
            // The outline width is written only when the configured width is below 1; at 1 or
            // above, the materials' own _Outline values stay.
            if (GameConf.m_fOutLineWidth < 1f)
            {
                // Reading .material gives the renderer its own material instance, so this write
                // does not change the shared asset.
                meshRenderer.material.SetFloat("_Outline", GameConf.m_fOutLineWidth);
            }
        }
        // Only a SkinnedMeshRenderer on the root itself is adjusted, which is where the by-id and
        // DollData builders add the combined renderer; skinned renderers on children are not
        // changed.
        SkinnedMeshRenderer skinnedMeshRenderer = newObject.GetComponent<SkinnedMeshRenderer>();
        if (skinnedMeshRenderer != null)
        {
            skinnedMeshRenderer.receiveShadows = false;
            skinnedMeshRenderer.castShadows = true;
            if (GameConf.m_fOutLineWidth < 1f)
            {
                skinnedMeshRenderer.material.SetFloat("_Outline", GameConf.m_fOutLineWidth);
            }
        }
        return newObject;
    }
}
