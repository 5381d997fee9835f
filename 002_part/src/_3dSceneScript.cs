/*
 * Each time the object is enabled, turns on every renderer under zjm_tree_new and turns off every
 * renderer under zjm_trees.
 */
using UnityEngine;

public class _3dSceneScript : EventMonoBehavior
{
    GameObject iphone4Tree;
    GameObject iphone4sTree;
    void Awake()
    {
        // FindChild returns null for a missing path, so .gameObject would throw here.
        iphone4Tree = transform.FindChild("Home/zjm/zjm_tree_new").gameObject;
        iphone4sTree = transform.FindChild("Home/zjm/zjm_trees").gameObject;
    }
    void OnEnable()
    {
        //iphone4 tree 
        iphone4Tree = transform.FindChild("Home/zjm/zjm_tree_new").gameObject;
        //iphone4s+ tree 
        iphone4sTree = transform.FindChild("Home/zjm/zjm_trees").gameObject;

        SetRenderEnable(iphone4Tree, true);
        SetRenderEnable(iphone4sTree, false);
    }
    /// <summary>
    /// Only the renderers are toggled, so the objects stay active and their other components keep
    /// running.
    /// </summary>
    void SetRenderEnable(GameObject go, bool isEnable)
    {
        Renderer[] renders = go.GetComponentsInChildren<Renderer>();
        foreach (Renderer render in renders)
        {
            if (render != null)
            {
                render.enabled = isEnable;
            }
        }
    }
}
