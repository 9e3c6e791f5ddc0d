/*
 * Draws a screen-sized black texture whose alpha rises by 0.25 per second after FadeIn and falls
 * after FadeOut; the ramp and the drawing both stop while paused.
 */
using UnityEngine;

public class ScreenFade : MonoBehaviour {

	private Color colorBlack = Color.black;
	private Texture2D fullTexture;
	private bool isFading;
	private int fadeMode;

	void Start () {

		Texture2D tex = new Texture2D (1, 1);
		tex.filterMode = FilterMode.Point;
		tex.SetPixel(0, 0, colorBlack);
		tex.Apply ();
		fullTexture = tex;
		// Cleared after the pixel is written, so the texture stays opaque and GUI.color alone sets
		// the fade.
		colorBlack.a = 0.0f;

	}

	void Update () {

		if (!GetComponent<Pause> ().isPause) {

			if (fadeMode == 1 && colorBlack.a < 1.0f)
				colorBlack.a += 1.0f * Time.deltaTime * 0.25f;
			
			if (fadeMode == 2 && colorBlack.a > 0.0f)
				colorBlack.a -= 1.0f * Time.deltaTime * 0.25f;
			
		}


	}

	void OnGUI(){

		if (!GetComponent<Pause> ().isPause) {
			GUI.color = colorBlack;
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fullTexture, ScaleMode.StretchToFill);
		}

	}

	public void FadeIn(){
		colorBlack.a = 0.0f;
		fadeMode = 1;
		
	}

	public void FadeOut(){
		colorBlack.a = 1.0f;
		fadeMode = 2;
	}
}
