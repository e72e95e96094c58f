/*
 * At Start, merges the meshes of this object's children into its own MeshFilter, using the first
 * filter's material. It then deactivates the source objects, reactivates this one and gives its
 * MeshCollider the combined mesh.
 */
using UnityEngine;

public class Merge : MonoBehaviour 
{
	void Start () 
	{
		merges();
	}

	public void merges()
	{
		MeshFilter filters = GetComponent<MeshFilter>();
		filters.mesh.Clear();
		
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>(true) as MeshFilter[];
		transform.GetComponent<MeshRenderer>().material = meshFilters[0].renderer.sharedMaterial;
		
		// Has one slot fewer than the filters found, since the object's own filter is skipped
		// below.
		CombineInstance[] combine = new CombineInstance[meshFilters.Length-1];

		int i = 0;
		int j = 0;
		
		while (i < meshFilters.Length) 
		{
			if(filters != meshFilters[i]) 
			{
				combine[j].mesh 		= meshFilters[i].sharedMesh;
				combine[j].transform 	= meshFilters[i].transform.localToWorldMatrix;
				j++;
			}	
			meshFilters[i].gameObject.active = false;
			
			i++;
		}
		
		filters.mesh.CombineMeshes(combine);
		transform.gameObject.active = true;		
		transform.gameObject.GetComponent<MeshCollider>().sharedMesh = transform.gameObject.GetComponent<MeshFilter>().mesh;
	}
}
