using UnityEngine;

public class PackageSystemController : MonoBehaviour {

	public bool packageSystem;

	public bool usePackageSystem() {
		return packageSystem;
	}
}
