/*
 * Replaces each child placeholder with a tile prefab instance, named by its index, at the same
 * local position, then destroys the placeholders.
 */
using UnityEngine;
using System.Collections;

public class LevelTiles : MonoBehaviour {

	public GameObject tilePrefab;

	void Start () {
		StartCoroutine(CreateLevelTiles(tilePrefab));
	}

	/// <summary>
	/// Creates the level tiles.
	/// </summary>
	/// <param name="tile">Tile.</param>
	public IEnumerator CreateLevelTiles(GameObject tile) {

		var parent = transform;
		// The count is read before instantiating, so the new tiles appended under this transform
		// are neither copied nor destroyed by the loops.
		var parentChildCount = parent.childCount;


		var tiles = new GameObject[parentChildCount];
		

		for (int i = 0; i < parentChildCount; i++) {

			tiles[i] = parent.GetChild(i).gameObject;
			
			var go = Instantiate (tile);
			go.name = "Tile" + i;
			go.transform.position = tiles[i].transform.localPosition;
			go.transform.SetParent (transform, false);

		}

		for (int i = 0; i < parentChildCount; i++) {
			Object.Destroy(tiles[i]);
		}

		yield return null;
	}
}
