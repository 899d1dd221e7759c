/*
 * Dresses a grass lane with trees. Start puts one random tree prefab at each anchor and parents it
 * here. Each later enable shows the trees, swaps two pairs between slots and jitters their z
 * within zRandomRange. Disabling hides them.
 */
using UnityEngine;

public class GrassLane : MonoBehaviour {

	[SerializeField]
	private GameObject[] treePrefabs;
	[SerializeField]
	private Transform[] treePositions;
	private CachedGameObject[] trees;

	[SerializeField]
	private float zRandomRange = 0.5f;

	void Start () 
	{
		trees = new CachedGameObject[treePositions.Length];
		for(int i = 0; i < treePositions.Length; i++)
		{
			trees[i] = ((GameObject)Instantiate(treePrefabs[Random.Range(0, treePrefabs.Length)])).GetComponent<CachedGameObject>();
			trees[i].getTransform().position = treePositions[i].position;
			trees[i].getTransform().parent = transform;
		}
	}

	void OnEnable()
	{
		// The first OnEnable runs before Start has created the trees.
		if(trees == null)
		{
			return;
		}

		foreach(CachedGameObject t in trees)
		{
			t.getGameObject().SetActive(true);
		}

		//tree swapping
		CachedGameObject c;
		// Slot 0 trades with one of slots 1 to n-1, then the last slot trades with one of 0 to
		// n-2; with 4 trees the draws are 1 to 3, then 0 to 2.
		int r = Random.Range(1, trees.Length);
		c = trees[0];
		trees[0] = trees[r];
		trees[r] = c;
		r = Random.Range(0, trees.Length-1);
		c = trees[treePositions.Length-1];
		trees[treePositions.Length-1] = trees[r];
		trees[r] = c;

		if(zRandomRange != 0)
		{
			for(int i = 0; i < treePositions.Length; i++)
			{
				// Positions are rebuilt from the anchors, so the jitter never builds up across
				// enables.
				trees[i].getTransform().position = treePositions[i].position + new Vector3(0, 0, 
						Random.Range(-zRandomRange, zRandomRange));
			}
		}
	}

	void OnDisable()
	{
		if(trees == null)
		{
			return;
		}
		
		foreach(CachedGameObject t in trees)
		{
			if(t != null)
			{
				t.getGameObject().SetActive(false);
			}
		}
	}
}
