/*
 * Plays a one-shot slow-motion shot the first time a Player-tagged collider enters this trigger:
 * the child camera tracks it until this object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Camerangles : MonoBehaviour {
    Camera cam;
    public bool temp;
    Transform player;
    bool firstContact;

	void Start () {
        cam = GetComponentInChildren<Camera>();
        cam.enabled = false;
        firstContact = true;
	}
	
	void Update () {
        if (temp)
        {
            cam.GetComponent<Transform>().LookAt(player);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (firstContact && other.tag == "Player")
        {
            player = other.GetComponent<Transform>();
            Time.timeScale = 0.5f;
            temp = true;
            cam.enabled = true;
            StartCoroutine(Action());
            firstContact = false;
        }
    }

    public IEnumerator Action()
    {
            // WaitForSeconds counts scaled time, so at 0.5 scale this lasts about 3 real seconds.
            yield return new WaitForSeconds(1.5f);
            Time.timeScale = 1.0f;
            Destroy(gameObject);
    }

}
