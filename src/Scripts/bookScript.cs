/*
 * After Trigger, waits until the book has gone unseen for more than 3 seconds in total, then swaps
 * the closed book for the open one. Once it is open and has been looked at for more than 10
 * seconds in total, it starts the doll sequence once.
 */
using UnityEngine;

public class bookScript : MonoBehaviour {

	public GameObject book;
	public GameObject closedBook;
	
	private float timer;
	
	private bool seen;
	private bool triggered;

	private bool turnedOn;
	private bool nextEvent;

	private float time = 10;
	private float activationTime = 3;

	void Update () {
	
		if (triggered && !seen && !turnedOn) {
			timer += Time.deltaTime;
			if (timer > activationTime) {

				//triggers book flickering and SFX
				book.SetActive(true);
				closedBook.SetActive(false);
				
				turnedOn = true;
				timer = 0;
			}
		}

		if (turnedOn && seen && !nextEvent) {
			
			timer += Time.deltaTime;
			if (timer > time) {
				nextEvent = true;

				//start doll sequence 
				GameObject.Find("dollPointObj").GetComponent<pointDollScript>().Trigger();
			}
		}

	}

	public void Trigger () {
		triggered = true;
	}
	//Interactable object functions
	public void Seen() {
		seen = true;
	}
	public void NotSeen() {
		seen = false;
	}
}
