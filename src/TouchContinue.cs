/*
 * Blinks the attached Image, shown for half a second and hidden for half a second, while the
 * object stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TouchContinue : MonoBehaviour {
	private Image img;
	// Use this for initialization
	void Start () {
		img = GetComponent<Image> ();
		StartCoroutine (Fade ());
	}
	
	private IEnumerator Fade()
	{
		while (true)
		{
			img.enabled = true;
			yield return new WaitForSeconds (0.5f);
			img.enabled = false;
			yield return new WaitForSeconds (0.5f);
		}        
	}
}
