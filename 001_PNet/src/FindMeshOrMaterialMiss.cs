/*
 * Editor-mode Unity component that stores a target object; its lifecycle methods are empty.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FindMeshOrMaterialMiss : MonoBehaviour
{
	public GameObject targetObject;

	void Awake()
	{

	}

	void Start()
	{
	}

	void Update()
	{
	}

}
