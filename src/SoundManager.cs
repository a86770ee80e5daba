using UnityEngine;

/// <summary>
/// Plays the match sounds the game server asks for; sound n is the clip Resources/Sounds/n.
/// </summary>
public class SoundManager : MonoBehaviour {
	public AudioSource audioSource;

	public void PlaySound(int id) {
		audioSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + id));
	}
}
