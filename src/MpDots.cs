/*
 * Keeps a dot's sprite colour and positions; setToGood marks it done and shows it white, and
 * removeDot tweens it back to spawnPos.
 */
using UnityEngine;

public class MpDots : MonoBehaviour {

	public zone myZone;
	public Color myColor;
	public Vector2 myPos;
	public Vector2 spawnPos;

	public bool isDone = false;
	public bool isIgnored = false;

	// Use this for initialization
	void Awake (){
		// Read in Awake, before setToGood can overwrite the renderer colour, so myColor keeps the
		// sprite's starting colour.
		myColor = GetComponent<SpriteRenderer> ().color;
	}

	
	public void pressed(){
	}

	public void setToGood(){

		isDone = true;
		GetComponent<SpriteRenderer> ().enabled = true;
		GetComponent<SpriteRenderer> ().color = Color.white;
	}

	public void removeDot(){

		iTween.MoveTo(gameObject, spawnPos, 5.0f);
	}

	void killMe(){

	}
}
