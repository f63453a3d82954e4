using UnityEngine;
using UnityEngine.Advertisements;

public class OnJointBreaks : MonoBehaviour {

	public GameObject Sparks;
	static bool firstBreak;
	// Use this for initialization
	void Start () {
		firstBreak = true;
	
	}
	
	
	void Update () {
	
	}



	/// <summary>
	/// firstBreak is static, so only the first joint break across all instances triggers the blast
	/// and failure.
	/// </summary>
	void OnJointBreak(float breakForce) {
		
		if(firstBreak)
		{
			PCB.blast = true;
			ECB.Eblast =true;
			
			Level_Manager.Fail = true;
			firstBreak = false;	
		}	
		
	} 



	void OnCollisionEnter(Collision col)
	{
		Instantiate(Sparks,transform.position,transform.rotation);

	}



}
