/*
 * Breaks up the player car's body once the static blast flag is set, for example by OnJointBreaks.
 * References are cached first: Awake finds the PD1 and PD2 bodies, and Start finds the cars, the
 * joints and the parts. When the flag is set, the next Update lifts and spins both cars, lets the
 * PD1 and PD2 bodies fall under physics, and turns each child mesh into a loose physics piece. It
 * then hides the chain ends, sets every chain joint's breakForce to 0 and destroys this object.
 */
using UnityEngine;

public class PCB : MonoBehaviour {

	public MeshFilter[] Parts;
	/// <summary>
	/// Static fields keep their value across scene loads, so Start sets this back to false for each
	/// new level.
	/// </summary>
	public static bool blast = false;
	Level_Manager manager;
	public GameObject startchain;
	public GameObject EndChain;
	public CharacterJoint[] chain;
	public Transform Playercar;
	public Transform EnemyCar;
	public Rigidbody D1;
	public Rigidbody D2;
	
	
	
	void Awake () {
		
		D1 = GameObject.FindGameObjectWithTag("PD1").GetComponent<Rigidbody>();
		D2 =GameObject.FindGameObjectWithTag("PD2").GetComponent<Rigidbody>();
	}

	void Start () {

		// FindObjectOfType returns one PCB and one ECB, so this expects a single pair of them.
		// Each car is taken to be the transform of that component's RCC_CarControllerV3 parent.
		Playercar = FindObjectOfType<PCB>().GetComponentInParent<RCC_CarControllerV3>().gameObject.GetComponent<Transform>();
		EnemyCar = FindObjectOfType<ECB>().GetComponentInParent<RCC_CarControllerV3>().gameObject.GetComponent<Transform>();

		chain = FindObjectsOfType<CharacterJoint>();
		manager = FindObjectOfType<Level_Manager> ();
		Parts = this.gameObject.GetComponentsInChildren<MeshFilter> ();
		startchain = GameObject.FindGameObjectWithTag ("Start");
		EndChain = GameObject.FindGameObjectWithTag ("End");
		blast = false;

	}
	
	// Update is called once per frame
	void Update () {
		


		if(blast == true)
		{
	
			Playercar.position = new Vector3(Playercar.position.x,Playercar.position.y+0.4f,Playercar.position.z);
			Playercar.Rotate(new Vector3(Playercar.rotation.x, -450, Playercar.rotation.z + 70));

			if(D1 !=null && D2 !=null)
				{
					D1.isKinematic = false;
					D2.isKinematic = false;
				}


			EnemyCar.position = new Vector3(EnemyCar.position.x,EnemyCar.position.y+0.4f,EnemyCar.position.z);
			EnemyCar.Rotate(new Vector3(EnemyCar.rotation.x, 450, EnemyCar.rotation.z - 70));




			for(int k = 0 ; k < Parts.Length ; k++)
			{
				Parts[k].gameObject.transform.parent = null;
				// Each part gets a 30-mass Rigidbody and a BoxCollider and is moved 3 units above
				// this object. It is then given a random y rotation; the integer form of
				// Random.Range returns 90 to 359.
				Parts[k].gameObject.AddComponent<Rigidbody>().mass = 30f;
				Parts[k].gameObject.AddComponent<BoxCollider>();
				Parts[k] .gameObject.GetComponent<Transform>().position = new Vector3(transform.position.x, transform.position.y +3, transform.position.z);
				Parts[k].gameObject.GetComponent<Transform>().Rotate(new Vector3(transform.rotation.x, transform.rotation.y + Random.Range(90, 360),transform.rotation.z));
			}
			
			
			blast = false;
			
			startchain.GetComponent<MeshRenderer>().enabled = false;
			EndChain.GetComponent<MeshRenderer>().enabled = false;

			for(int l = 0; l < chain.Length ; l++)
			{
				
				// A breakForce of 0 lets each chain joint break under any force; the joint that broke is gone.
				if(chain[l] != null)
					chain[l].breakForce = 0f;
				
			}
			// The parts were unparented above, so destroying this object leaves them in the scene.
			Destroy(gameObject);
			
		}
		
	}
	
}
