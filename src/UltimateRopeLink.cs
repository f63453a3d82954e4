/*
 * Adds one public flag, ExtensibleKinematic, to a GameObject for other scripts.
 */
using UnityEngine;

public class UltimateRopeLink : MonoBehaviour {
	public bool ExtensibleKinematic;
}
