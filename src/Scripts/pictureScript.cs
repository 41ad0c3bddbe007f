/*
 * Hides the picture now shown and shows the next one in the array.
 */
using UnityEngine;

public class pictureScript : MonoBehaviour {

	public GameObject[] pictures;

	private int current;

	public void NextPicture () {
		pictures[current].SetActive(false);
		current++;
		pictures[current].SetActive(true);
	}
}
