using UnityEngine;

public class Dialogues : MonoBehaviour {

	public GameObject dialoguePanel;
	public bool isDialogue;
	private GameObject people;

	// Shows the dialogue with this person and pauses the game, which frees the cursor for the answers.
	public void OpenDialogue(GameObject obj){
		people = obj;
		isDialogue = true;
		dialoguePanel.SetActive (true);
		GetComponent<Pause> ().PauseOn ();
	}

	// Answer: the person follows the player.
	public void FollowMe(){
		people.GetComponent<People> ().SetFallowMe ();
		CloseDialogue ();
	}

	// Answer: goodbye.
	public void CloseDialogue(){
		dialoguePanel.SetActive (false);
		GetComponent<Pause> ().PauseOff ();
		isDialogue = false;
	}
}
