using UnityEngine;

public class ScheinwerferIlluminationMapping : MonoBehaviour {
}
