/*
 * Casts a 2-unit ray forward from this transform each frame and flags whether it hits an
 * interactive object, so OnGUI can draw a centred crosshair texture; pressing E calls the matching
 * handler on the hit object. Most objects are recognised by tag, while TVSet and GunForSell are
 * recognised by component. The object tagged Scripts supplies the pause state and the dialogue
 * handler.
 */
using UnityEngine;

public class Toggler : MonoBehaviour {

	private Ray camRay;
	private RaycastHit hit;
	public Texture2D toggler;
	public bool isToggler = false;

	private GameObject gameScripts;

	void Start () {
	
		gameScripts = GameObject.FindGameObjectWithTag ("Scripts");

	}

	void Update () {
	
		// The factor of 1 leaves the direction as it is; the ray's reach comes from the raycast
		// distance below.
		camRay = new Ray(transform.position, transform.TransformDirection (Vector3.forward) * 1);


		if (Physics.Raycast (camRay, out hit, 2)) {
			
			
			// This list must match the handlers under the E key, or the crosshair shows on objects
			// that do nothing or stays hidden on ones that respond.
			if (hit.collider.tag == "Door" || hit.collider.tag == "ForTruck" || hit.collider.tag == "DoorTrigger" || hit.collider.tag == "Money" || hit.collider.gameObject.GetComponent<TVSet> () || hit.collider.gameObject.GetComponent<GunForSell> () || hit.collider.tag == "Terminal"||hit.collider.tag=="People"||hit.collider.tag=="WaterTap"||hit.collider.tag=="FloppyDisk"||hit.collider.tag=="MWLeft"||hit.collider.tag=="MWRight"||hit.collider.tag=="MWPlay"||hit.collider.tag=="MWStop") {
				
				isToggler = true;
			
			} else {
				isToggler = false;
			}


		} else
			isToggler = false;

		// A second raycast refreshes hit, and the checks are separate ifs, so an object with a
		// matching tag and a TVSet or GunForSell component runs both handlers.
		if (Input.GetKeyDown (KeyCode.E) && Physics.Raycast (camRay, out hit, 2)) {
			
			if (hit.collider.tag == "Door")
				hit.collider.gameObject.GetComponent<Door> ().DoorState ();
			
			
			if(hit.collider.tag=="DoorTrigger")
				hit.collider.gameObject.GetComponent<DoorTrigger>().PlayerToCar();

			if (hit.collider.tag == "Money")
				hit.collider.gameObject.GetComponent<Money> ().MoneyState ();

			if (hit.collider.gameObject.GetComponent<TVSet> ())
				hit.collider.gameObject.GetComponent<TVSet> ().TVState ();

			if (hit.collider.gameObject.GetComponent<GunForSell> ())
				hit.collider.gameObject.GetComponent<GunForSell> ().SellGun ();
			
			
			if (hit.collider.tag == "Terminal")
				hit.collider.gameObject.GetComponent<Bowling> ().PinsReset ();
			
			
			if (hit.collider.tag == "People")
				gameScripts.GetComponent<Dialogues> ().OpenDialogue (hit.collider.gameObject);
			
			
			if (hit.collider.tag == "WaterTap")
				hit.collider.gameObject.GetComponent<WaterTap> ().WaterJetState ();
			
			if (hit.collider.tag == "FloppyDisk")
				hit.collider.gameObject.GetComponent<FloppyDisk> ().FloppyDiskState ();
			
			if (hit.collider.tag == "MWLeft")
				hit.collider.gameObject.GetComponent<MWLeft> ().MWLeftState ();
			
			if (hit.collider.tag == "MWRight")
				hit.collider.gameObject.GetComponent<MWRight> ().MWRightState ();
			
			
			if (hit.collider.tag == "MWPlay")
				hit.collider.gameObject.GetComponent<MWPlay> ().MWPlayState ();
			
			if (hit.collider.tag == "MWStop")
				hit.collider.gameObject.GetComponent<MWStop> ().MWStopState ();
			
		}
	}

	void OnGUI(){

		if (!gameScripts.GetComponent<Pause> ().isPause && isToggler)
			GUI.DrawTexture (new Rect (Screen.width/2-toggler.width/2, Screen.height/2-toggler.height/2, toggler.width, toggler.height), toggler);

	}

}
