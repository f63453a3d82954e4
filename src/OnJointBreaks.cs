using UnityEngine;
using UnityEngine.Advertisements;

public class OnJointBreaks : MonoBehaviour {

	public GameObject Sparks;
	static bool temp;
	// Use this for initialization
	void Start () {
		temp = true;
	
	}
	
	
	void Update () {
	
	}



	/// <summary>
	/// temp is static, so only the first joint break across all instances triggers the blast and
	/// failure.
	/// </summary>
	void OnJointBreak(float breakForce) {
		
		if(temp)
		{
			PCB.blast = true;
			ECB.Eblast =true;
			
			Level_Manager.Fail = true;
			temp = false;	
		}	
		
	} 



	void OnCollisionEnter(Collision col)
	{
		GameObject spks =Instantiate(Sparks,transform.position,transform.rotation)as GameObject;

	}



}
