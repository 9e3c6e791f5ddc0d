/*
 * Simulates a microwave timer held as whole minutes plus fractional seconds and shown as m:ss.
 * While idle, the side buttons add or remove ten seconds and stop clears the time. Play starts the
 * noise clip and a countdown that Update runs against frame time while FixedUpdate redraws the
 * display. When the time reaches zero, the countdown stops and the finish sound plays.
 */
using UnityStandardAssets.ImageEffects;
using UnityEngine;
using UnityEngine.UI;

public class Microwave : MonoBehaviour {
	public Text mwText;

	private int minutes;
	private float seconds;

	public AudioClip beep;
	public AudioClip noise;
	public AudioClip finish;

	bool isPlay;

	private void Start() {
		UpdateText ();
	}

	private void Update() {
		if (isPlay) {
			// Counting down in a gameplay scene stops while Time.timeScale is 0, since deltaTime
			// is then 0.
			seconds -= 1 * Time.deltaTime;
			// A minute is borrowed when seconds run out, e.g. 1:00 after a 0.02 s frame becomes 0
			// minutes and 59.98 seconds; at zero minutes the timer clamps to 0:00 and finishes.
			if (seconds <= 0) {
				if (minutes > 0) {
					minutes--;
					seconds += 60;
				}
				else {
					seconds = 0;
					isPlay = false;
					GetComponent <AudioSource>().Stop ();
					GetComponent <AudioSource>().PlayOneShot (finish, 1.0f);
				}
			}
		}
	}

	private void FixedUpdate() {
		if (isPlay) {
			UpdateText ();
		}
	}

	public void MWLeft() {
		if (!isPlay) {
			// Subtracting ten seconds borrows a minute when needed, so 1:05 becomes 0:55, while
			// 0:05 clamps to 0:00.
			seconds -= 10;
			if (seconds < 0) {
				if (minutes > 0) {
					minutes--;
					seconds += 60;
				}
				else
					seconds = 0;
			}

			UpdateText ();
			GetComponent <AudioSource>().Stop ();
			GetComponent <AudioSource>().PlayOneShot (beep, 1.0f);
		}
	}

	public void MWRight() {
		if (!isPlay) {
			// Time is added only below five minutes, so 4:50 reaches 5:00 and further presses
			// change nothing.
			if (minutes < 5)
				seconds += 10;

			if (seconds >= 60) {
				seconds -= 60;
				minutes++;
			}

			UpdateText ();
			GetComponent <AudioSource>().Stop ();
			GetComponent <AudioSource>().PlayOneShot (beep, 1.0f);
		}
	}

	public void MWPlay() {
		if (!isPlay) {
			GetComponent <AudioSource>().Stop ();
			GetComponent <AudioSource>().clip = noise;
			GetComponent <AudioSource>().Play ();
			GetComponent <AudioSource>().PlayOneShot (beep, 1.0f);
			isPlay = true;
		}
	}

	public void MWStop() {
		// Stop pauses a running timer and keeps its time; pressing it again while idle resets the
		// display to 0:00.
		if (isPlay)
			isPlay = false;
		else {
			seconds = 0;
			minutes = 0;
		}

		UpdateText ();
		GetComponent <AudioSource>().Stop ();
		GetComponent <AudioSource>().PlayOneShot (beep, 1.0f);
	}

	private void UpdateText() {
		// Seconds are truncated and padded to two digits, so 2 minutes and 7.9 seconds shows as
		// "2:07".
		mwText.text = minutes.ToString () + ":" + ((int)seconds).ToString ("00");
	}
}
