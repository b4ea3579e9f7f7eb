/*
 * Holds the configured human meshes, each with its own allowed materials. Gives a skinned renderer
 * a random mesh plus one material that belongs to that same mesh.
 */
using UnityEngine;

public class HumanRandomAppearance : MonoBehaviour {
	public PossibleHuman[] possibleHumans;
	[System.Serializable]
	public struct PossibleHuman{
		public Mesh mesh;
		public Material[] possibleMaterials;
	}
	public void assignRandomAppearance(SkinnedMeshRenderer meshRenderer){
		int randomHumanInd = Random.Range (0, possibleHumans.Length);
		PossibleHuman possibleHuman = possibleHumans [randomHumanInd];
		int randMaterialInd = Random.Range (0, possibleHuman.possibleMaterials.Length);
		Material randomMaterial = possibleHuman.possibleMaterials [randMaterialInd];
		meshRenderer.sharedMesh = possibleHuman.mesh;
		meshRenderer.sharedMaterial = randomMaterial;
	}
}
