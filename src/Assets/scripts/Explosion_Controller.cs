/*
 * Plays the explosion sound when spawned and removes the explosion object after 0.6 seconds.
 */
using UnityEngine;

public class Explosion_Controller : MonoBehaviour {
	Sound sound;

	void Awake() {
		// The Sound component is found on the main camera once, so Start can use it.
		sound = Camera.main.GetComponent<Sound>();
	}

	// Use this for initialization
	void Start() {
		sound.ExplosionSound();
		Destroy(gameObject, 0.6f);
	}
}
