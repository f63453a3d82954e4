using UnityEngine;

public class Level_Complete : MonoBehaviour {
    
    Level_Manager Manager;
    bool temp;

    // Use this for initialization
    void Start () {
        Manager = FindObjectOfType<Level_Manager>();
        temp = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        // temp makes the finish trigger start Complete only once per level load.
        if (temp && other.tag == "Player")
        {
            StartCoroutine(Manager.Complete());
            temp = false;
        }
    }
}
