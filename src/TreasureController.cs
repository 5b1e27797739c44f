/*
 * Runs a treasure-box opening sequence. OpenBox shows the shine effect, and Update watches its
 * Animator until the clip has played through, then reveals the items. After 2 s the screen fade
 * starts, and after 2 more s it stops. Then completedAnimationCallback fires and the effects reset
 * for the next opening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureController : MonoBehaviour {
	#region Public Variables
	public GameObject efShine;
	public GameObject efLight;
	public GameObject efGlow;
	public GameObject[] box;
	public GameObject[] items;
	#endregion

	#region Private Variables
	private bool hasOpen;
	#endregion

	#region Private Variables
	private Animator shineAnimator;
	#endregion

	public System.Action completedAnimationCallback;
	public GameObject particle;
	public ScreenFader screenFader;

	// Use this for initialization
	void Start () {
		Debug.Log(hasOpen);
		ResetAnimation ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.A)) {
			OpenBox ();
		}
		if (efShine.activeSelf) {
			// normalizedTime above 1 means the current state has played once. ShowItem hides
			// efShine, so this fires only once per opening.
			if (shineAnimator.GetCurrentAnimatorStateInfo (0).normalizedTime > 1 && !shineAnimator.IsInTransition (0)) {
				ShowItem ();
			}
		}
	}

	public void OpenBox () {
		efShine.SetActive (true);
	}

	void ShowItem() {
		efLight.SetActive (false);
		efShine.SetActive (false);
		efGlow.SetActive (true);

		foreach (GameObject item in items) {
			item.SetActive (true);
		}

		foreach (GameObject boxItem in box) {
			boxItem.GetComponent<Animator> ().enabled = false;
		}
		StartCoroutine ("Fade");
	}

	/// <summary>
	/// Stops the shine and box animations without revealing items or starting the fade.
	/// </summary>
	public void Finish(){
		efLight.SetActive (false);
		efShine.SetActive (false);

		foreach (GameObject boxItem in box) {
			boxItem.GetComponent<Animator> ().enabled = false;
		}
	}

	IEnumerator Fade() {
		yield return new WaitForSeconds (2);
		this.screenFader.Play ();
		StartCoroutine ("ShowReward");
	}

	IEnumerator ShowReward () {
		yield return new WaitForSeconds (2);

		screenFader.Stop ();
		if (completedAnimationCallback != null) {
			completedAnimationCallback ();
		}

		// Reset Animation
		ResetAnimation();
	}

	public void ParticleToggle (bool isActive) {
	}

	void ResetAnimation ()
	{
		efShine.SetActive (true);
		efLight.SetActive (true);
		// The Animator is cached here, so Update reads efShine's state without a lookup each
		// frame.
		shineAnimator = efShine.GetComponent<Animator> ();
		efShine.SetActive (false);

		efGlow.SetActive (false);

		foreach (GameObject item in items) {
			item.SetActive (false);
		}

		foreach (GameObject boxItem in box) {
			boxItem.GetComponent<Animator> ().enabled = true;
		}
	}
}
