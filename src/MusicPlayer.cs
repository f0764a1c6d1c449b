/*
 * Keeps one music player object alive across scene loads: the first to wake persists, and later
 * copies destroy themselves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicPlayer : MonoBehaviour {

	static GameObject musicPlayer;

	// Use this for initialization
	void Awake () 
	{
		if (musicPlayer == null) 
		{
			musicPlayer = gameObject;
			DontDestroyOnLoad(musicPlayer);
		} else if (musicPlayer != gameObject) {
			Destroy(gameObject);
		}
	}
}
