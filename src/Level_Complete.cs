using UnityEngine;

public class Level_Complete : MonoBehaviour {
    
    Level_Manager Manager;
    bool firstContact;

    // Use this for initialization
    void Start () {
        Manager = FindObjectOfType<Level_Manager>();
        firstContact = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        // firstContact makes the finish trigger start Complete only once per level load.
        if (firstContact && other.tag == "Player")
        {
            StartCoroutine(Manager.Complete());
            firstContact = false;
        }
    }
}
