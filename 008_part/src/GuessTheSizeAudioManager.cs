/*
 * Keeps one audio player for the guess game that lasts across scenes and replaces whatever clip is
 * playing with the requested one, unless music is switched off.
 */
using UnityEngine;

public class GuessTheSizeAudioManager :  MonoBehaviour {
	public AudioClip mGuessGameOverOgg;
	public AudioClip mGuessButtonOgg;
	public AudioClip mGuessWinOgg;
	public AudioClip mGuessLoseOgg;
	public AudioClip mGuessTouchDownOgg;
	public static GuessTheSizeAudioManager instance;
	
	void Awake()
	{
		
		instance = this;
		// Because the object survives scene loads, the static instance stays valid after scenes
		// change.
		DontDestroyOnLoad(gameObject);
	}
	
	public static GuessTheSizeAudioManager SharedGuessTheSizeAudioManager(){
	    return instance;
	}
	
	public void playAudio(AudioClip ac)
	{
		if(!UIGuessManager.SharedUIGuessManager().isMusicOn)
			return;
		AudioSource as1 = gameObject.GetComponent<AudioSource>();
		// Stopping first means a new clip always restarts from its beginning.
		as1.Stop();
		as1.clip = ac;
		as1.Play();
	}
}
