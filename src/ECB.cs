/*
 * Shatters a model once the static Eblast flag turns true: every child mesh is detached, given
 * physics, lifted 3 units above this object and spun, then the parent destroys itself.
 */
using UnityEngine;

public class ECB : MonoBehaviour {
    public MeshFilter[] Parts;
    public static bool Eblast;

    // Use this for initialization
    void Start () {

        Parts = gameObject.GetComponentsInChildren <MeshFilter>();
        // Eblast is static and keeps its value across scene reloads, so clearing it here stops a
        // stale true from shattering the model at once.
        Eblast = false;
	}

    // Update is called once per frame
    void Update ()
    {
        if (Eblast)
        {
            for (int i = 0; i < Parts.Length; i++)
            {
                Parts[i].gameObject.transform.parent = null;
                Parts[i].gameObject.AddComponent<Rigidbody>().mass = 30;
                Parts[i].gameObject.AddComponent<BoxCollider>();
                Parts[i].gameObject.GetComponent<Transform>().position = new Vector3(transform.position.x, transform.position.y + 3.0f, transform.position.z);
                Parts[i].gameObject.GetComponent<Transform>().Rotate(new Vector3(transform.rotation.x + Random.Range(90, 360), transform.rotation.y, transform.rotation.z));

            }
            Destroy(gameObject);
        }
    }
}
