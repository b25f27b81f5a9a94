/*
 * Exposes one prefab reference, assigned in the inspector, through a getter.
 */
using UnityEngine;

public class WaterPrefabHolder : MonoBehaviour {
	[SerializeField] private GameObject prefab;

	public GameObject GetPrefab() {
		return prefab;
	}
}
