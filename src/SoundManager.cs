/*
 * Plays, pauses, fades and stops audio clips by name through one singleton component that persists
 * across scene loads. Clips queued in toLoad are sorted by name prefix into a looping list or a
 * one-shot list. An updateSounds rebuild then recreates two pools of AudioSource components: one
 * source per looping clip and a fixed number for one-shot clips. Named play calls look up the
 * Sound entry by clip name and take the first idle source of the matching pool, except the
 * positional call, which uses the target object's own sources. Pause state is a list of clip names
 * shared by the per-name and global pause and resume calls. Fade coroutines are recorded per
 * source so that StopSound can cancel them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	/// <summary>
	/// Clips waiting for the next rebuild in Update, which files each one into listLoop or
	/// listOneShot and then empties this list.
	/// </summary>
	public List<AudioClip> toLoad;
	
	/// <summary>
	/// Checked every frame; Update clears it after a single rebuild, so setting it again is needed
	/// to pick up newly queued clips.
	/// </summary>
	public bool updateSounds;
	
	public List<Sound> listLoop;
	public List<Sound> listOneShot;
	
	public bool noSound;
	public bool noMusic;
	
	//pour la pause on/off
	private List<string> paused = new List<string>();
	
	// The fade running on each source, so that stopping a source ends its own fade only.
	private Dictionary<AudioSource, Coroutine> fades = new Dictionary<AudioSource, Coroutine>();
	
	//audiosources qui joueront les sons
	public AudioSource[] audioSourcesLoop;
	public AudioSource[] audioSourcesOneShot;
	/// <summary>
	/// Size of the one-shot pool; once this many one-shot clips are playing, playSound cuts off a
	/// random busy source to play the next one.
	/// </summary>
	public int MAX_SOUND_ONESHOT;
	
	private static SoundManager _instance;
	
	private SoundManager(){}
	
	//a chaque fois faire
	private void Update() {
		// Setting updateSounds rebuilds the source arrays; each rebuild replaces the earlier
		// AudioSource components.
		if(updateSounds){
			// A clip already listed, compared by AudioClip reference, is not added a second time,
			// so queuing the same clip twice adds one entry.
			foreach(AudioClip clip in toLoad){
				var list = isLoop(clip.name) ? listLoop : listOneShot;
				if(list.Find((x) => {return (x.clip == clip);}) == null){
					Sound newSound = new Sound();
					newSound.clip = clip;
					newSound.loop = isLoop(clip.name);
					list.Add(newSound);
				}
			}
			// The loop pool gets one source per looping clip, so every music or loop clip can play
			// alongside the others.
			foreach(AudioSource old in audioSourcesLoop) Destroy(old);
			audioSourcesLoop = new AudioSource[listLoop.Count];
			for(var i = 0; i < listLoop.Count; i++){
				var source = gameObject.AddComponent<AudioSource>();
				audioSourcesLoop[i] = source;
			}
			foreach(AudioSource old in audioSourcesOneShot) Destroy(old);
			audioSourcesOneShot = new AudioSource[MAX_SOUND_ONESHOT];
			for(var i = 0; i < MAX_SOUND_ONESHOT; i++){
				var source = gameObject.AddComponent<AudioSource>();
				audioSourcesOneShot[i] = source;
			}
			updateSounds = false;
			// Emptying toLoad means the next rebuild only files newly queued clips; the paused
			// names are dropped because the sources they were paused on have just been destroyed.
			toLoad.Clear();
			paused.Clear();
		}
	}
	
	private bool isLoop(string name) {
		// The prefix alone decides the pool: "music_icecream_menu" is looping, while a name
		// without either prefix goes to the one-shot side.
		return name.StartsWith("music_") || name.StartsWith("loop_");
	}
	
	public static SoundManager Instance{
		get{ return _instance; }
	}
	
	private void Awake() {
		// If the _instance reference has not been set, yet, we are the first stage to be
		// created. So, set the reference to us.
		if(_instance != null && _instance != this) {
			Destroy(this);
			Destroy(gameObject);
		}
		else {
			_instance = this;
			// Keeps the manager through scene loads, such as the Loading scene that StageManager
			// opens.
			DontDestroyOnLoad(Instance);
		}
	}
	
	/// <summary>
	/// Searches only the list that isLoop picks from the name and returns the first entry whose
	/// clip name matches exactly; entries without a clip are skipped, and null means no match.
	/// </summary>
	private Sound getSound(string soundName) {
		Sound sound = null;
		if(isLoop(soundName)){
			for(var i = 0 ; i < listLoop.Count ; i++){
				if(listLoop[i].clip == null) continue;
				if(soundName.Equals(listLoop[i].clip.name)){
					sound = listLoop[i];
					break;
				}
			}
		} else {
			for(var i = 0 ; i < listOneShot.Count ; i++){
				if(listOneShot[i].clip == null) continue;
				if(soundName.Equals(listOneShot[i].clip.name)){
					sound = listOneShot[i];
					break;
				}
			}
		}
		return sound;
	}
	
	private AudioSource getAudioSource(string soundName){
		return getAudioSource(soundName, false);
	}
	
	/// <summary>
	/// With isPlaying false, the first source in the matching pool that holds the clip is returned,
	/// playing or not; with true, only a playing one qualifies, and a paused source reports not
	/// playing, so it is not found.
	/// </summary>
	private AudioSource getAudioSource(string soundName, bool isPlaying){
		AudioSource source = null;
		if(isLoop(soundName)){
			for(var i = 0 ; i < audioSourcesLoop.Length ; i++){
				if(audioSourcesLoop[i].clip == null) continue;
				if(audioSourcesLoop[i].clip.name.Equals(soundName)){
					if(!isPlaying || (isPlaying && audioSourcesLoop[i].isPlaying)){
						source = audioSourcesLoop[i];
						break;
					}
				}
			}
		} else {
			for(var i = 0 ; i < audioSourcesOneShot.Length ; i++){
				if(audioSourcesOneShot[i].clip == null) continue;
				if(audioSourcesOneShot[i].clip.name.Equals(soundName)){
					if(!isPlaying || (isPlaying && audioSourcesOneShot[i].isPlaying)){
						source = audioSourcesOneShot[i];
						break;
					}
				}
			}
		}
		return source;
	}
	
	/* PLAY SOUND */
	public void PlaySound(string soundName){
		// The global sound switch and this instance's noSound flag both silence the call before
		// any lookup.
		if(!PrefManager.soundEnabled || noSound) return;
		
		Sound sound = getSound(soundName);
		if(sound == null){
			Debug.LogWarning("MAUVAIS NOM DE FICHIER SON : "+soundName);
			return;
		}
		playSound(sound.clip, sound.volume, sound.loop);
		
		// Dropping the name from the paused list keeps a later Resume from calling Play on it
		// again.
		removePaused(soundName);
	}
	
	/* PLAY SOUND WITH DELAY */
	public void PlaySound(string soundName, float delay){
		if(!PrefManager.soundEnabled || noSound) return;
		
		// The switches are checked now and again by PlaySound when the delay ends, so turning
		// sound off meanwhile cancels the play.
		StartCoroutine(PlaySoundDelay(soundName, delay));
	}
	
	private IEnumerator PlaySoundDelay(string soundName, float delay) {
		yield return new WaitForSeconds(delay);
		PlaySound(soundName);
	}
	
	/* PLAY MUSIC */
	public void PlayMusic(string musicName){
		if(!PrefManager.musicEnabled || noMusic) return;
		// Skipped when a loop source is already playing this clip.
		if(isMusicPlaying(musicName)) return;
		
		Sound sound = getSound(musicName);
		if(sound == null){
			Debug.LogWarning("MAUVAIS NOM DE FICHIER MUSIQUE : "+musicName);
			return;
		}
		
		playSound(sound.clip, sound.volume, sound.loop);
		
		removePaused(musicName);
	}
	
	/* PLAY MUSIC WITH DELAY */
	public void PlayMusic(string musicName, float delay){
		if(!PrefManager.musicEnabled || noMusic) return;
		// Checked here and again by PlayMusic when the delay ends, so a music that starts during
		// the wait is not started twice.
		if(isMusicPlaying(musicName)) return;
		
		StartCoroutine(PlayMusicDelay(musicName, delay));
	}
	
	private IEnumerator PlayMusicDelay(string musicName, float delay) {
		yield return new WaitForSeconds(delay);
		PlayMusic(musicName);
	}
	
	/* PLAY SOUND AT POSITION OF obj */
	public void PlaySoundPositional(string soundName, GameObject obj){
		Sound sound = getSound(soundName);
		if(sound == null){
			Debug.LogWarning("MAUVAIS NOM DE FICHIER SON : "+soundName);
			return;
		}
		// Reuses the object's source that holds this clip; another clip gets a source of its own.
		AudioSource objSource = null;
		// If several of the object's sources hold the clip, the last one found is reused, keeping
		// the volume and loop it already has.
		foreach(AudioSource s in obj.GetComponents<AudioSource>()){
			if(s.clip != null && s.clip.name.Equals(soundName)) objSource = s;
		}
		if(objSource == null){
			var source = obj.AddComponent<AudioSource>();
			source.clip = sound.clip;
			source.loop = sound.loop;
			source.volume = sound.volume;
			source.Play();
		} else {
			objSource.Play();
		}
		
		removePaused(soundName);
	}
	
	/* PLAY CLIP IN AVAILABLE AUDIOSOURCE */
	private void playSound(AudioClip clip, float volume, bool loop){
		AudioSource source = null;
		int i = 0;
		if (loop) {
			do {
				if(!audioSourcesLoop[i].isPlaying){
					source = audioSourcesLoop[i];
				} else {
					i++;
				}
			} while (source == null && i < audioSourcesLoop.Length);
			if(i >= audioSourcesLoop.Length){
				source = audioSourcesLoop[UnityEngine.Random.Range(0, audioSourcesLoop.Length)];
			}
		} else {
			do {
				if(!audioSourcesOneShot[i].isPlaying){
					source = audioSourcesOneShot[i];
				} else {
					i++;
				}
			} while (source == null && i < audioSourcesOneShot.Length);
			if(i >= audioSourcesOneShot.Length){
				source = audioSourcesOneShot[UnityEngine.Random.Range(0, audioSourcesOneShot.Length)];
			}
		}
		// Volume and loop are rewritten on every play, which also restores a source left quiet by
		// an earlier fade-out.
		source.clip = clip;
		source.volume = volume;
		source.loop = loop;
		source.Play();
		source.panStereo = 0f;
	}
	
	/* STOP SOUND IF PLAYING */
	public void StopSound(string soundName){
		// A paused source is not found here, so it stays paused and keeps its entry in the paused
		// list.
		AudioSource source = getAudioSource(soundName, true);
		if(source == null) {
			return;
		}
		// Also cancels the fade running on this source, which would otherwise go on after it.
		Coroutine fade;
		if(fades.TryGetValue(source, out fade)) StopCoroutine(fade);
		source.Stop();
		
		removePaused(soundName);
	}
	
	/* TEST IS MUSIC PLAYING */
	public bool isMusicPlaying(string musicName) {
		// A paused music counts as not playing, so PlayMusic will start it again on the first idle
		// loop source.
		AudioSource source = getAudioSource(musicName, true);
		
		if(source == null) {
			return false;
		}
		
		return source.isPlaying;
	}
	
	/* PLAY SOUND WITH FADE IN */
	public void PlaySoundFadeIn(string soundName, float fadeIn){
		// No sound switch is checked here, unlike PlaySound.
		Sound sound = getSound(soundName);
		if(sound == null){
			Debug.LogWarning("MAUVAIS NOM DE FICHIER SON : "+soundName);
			return;
		}
		playSound(sound.clip, sound.volume, sound.loop);
		
		removePaused(soundName);
		
		// The first source playing the clip, the one just started rather than an older idle one.
		AudioSource source = getAudioSource(soundName, true);
		if(source == null) {
			Debug.LogWarning("MAUVAIS NOM DE FICHIER SON : "+soundName);
			return;
		}
		// Replaces any fade recorded for this source, so StopSound cancels only the latest one.
		fades[source] = StartCoroutine(fadeInSound(source, fadeIn));
	}
	
	/// <summary>
	/// Ramps linearly from silence to the volume playSound just set, timed by Utils.Timer.getTime.
	/// Example: volume 0.8, duration 2; after 0.5 time units t is 0.25 and the volume is 0.2. The
	/// final line sets the exact target because the loop ends before t reaches 1; with duration 0
	/// the loop is skipped entirely.
	/// </summary>
	public IEnumerator fadeInSound (AudioSource source, float duration) {
		if(Utils.Timer.paused){
			yield return null;
		}
		var volume = source.volume;
		var startTime = Utils.Timer.getTime();
		while (Utils.Timer.getTime() - startTime < duration) {
			if(Utils.Timer.paused){
				yield return null;
			}
			var t = (Utils.Timer.getTime() - startTime) / duration;
			source.volume = t * volume;
			yield return null;
		}
		source.volume = volume;
	}
	
	/* STOP SOUND WITH FADE OUT */
	public void StopSoundFadeOut(string soundName){
		StopSoundFadeOut(soundName, 1f);
	}
	
	/// <summary>
	/// The source stops only when the fade ends, so during the fade isMusicPlaying still reports it
	/// as playing.
	/// </summary>
	public void StopSoundFadeOut(string soundName, float duration){
		AudioSource source = getAudioSource(soundName, true);
		if(source == null) {
			return;
		}
		if(!source.isPlaying) {
			return;
		}
		
		removePaused(soundName);
		
		fades[source] = StartCoroutine(fadeOutSound(source, duration));
	}
	
	/// <summary>
	/// Example: duration 1 and starting volume 0.6; at 0.25 time units the volume is 0.45. The
	/// source stops at whatever low volume it reached.
	/// </summary>
	private IEnumerator fadeOutSound (AudioSource source, float duration) {
		var volume = source.volume;
		var startTime = Utils.Timer.getTime();
		while (Utils.Timer.getTime() - startTime < duration) {
			if(Utils.Timer.paused){
				yield return null;
			}
			var t = (Utils.Timer.getTime() - startTime) / duration;
			source.volume = (1-t) * volume;
			yield return null;
		}
		source.Stop();
	}
	
	/* PAUSE SOUND */
	public void PauseSound(string soundName){
		if(!PrefManager.soundEnabled || noSound) return;
		pauseSound(soundName);
	}
	
	/* RESUME SOUND */
	public void ResumeSound(string soundName){
		if(!PrefManager.soundEnabled || noSound) return;
		resumeSound(soundName);
	}
	
	/* PAUSE MUSIC */
	public void PauseMusic(string musicName){
		if(!PrefManager.musicEnabled || noMusic) return;
		pauseSound(musicName);
	}
	
	/* RESUME MUSIC */
	public void ResumeMusic(string musicName){
		if(!PrefManager.musicEnabled || noMusic) return;
		resumeSound(musicName);
	}
	
	/* PAUSE SOUND */
	private void pauseSound(string soundName){
		AudioSource source = getAudioSource(soundName, true);
		if(source == null || !source.isPlaying) return;
		
		source.Pause();
		
		addPaused(soundName);
	}
	
	/* RESUME SOUND */
	private void resumeSound(string soundName){
		AudioSource source = getAudioSource(soundName); //si il s'arrete avant n'est plus paused
		// A paused source is not playing, so it is looked up without the playing filter; the
		// paused list keeps this from starting a sound that was never paused.
		if(source == null || !isPaused(soundName)) return;
		
		source.Play(); //le unpause ne marche plus
		
		removePaused(soundName);
	}
	
	/* PAUSE ALL SOUNDS */
	public void Pause(){
		setPause(true);
	}
	
	/* RESUME ALL SOUNDS */
	public void Resume(){
		setPause(false);
	}
	
	/* PAUSE/RESUME ALL SOUNDS */
	private void setPause(bool pause){
		if(PrefManager.soundEnabled && !noSound) {
			
			foreach (AudioSource source in audioSourcesOneShot) {
				if (source == null || source.clip == null) continue;
				if (pause && source.isPlaying) {
					source.Pause();
					addPaused(source.clip.name);
				} else if (!pause && isPaused(source.clip.name)) {
					source.Play(); //le unpause ne marche plus
					removePaused(source.clip.name);
				}
			}
			
		}
		
		if(PrefManager.musicEnabled && !noMusic) {
			
			foreach (AudioSource source in audioSourcesLoop) {
				if (source == null || source.clip == null) continue;
				if (pause && source.isPlaying) {
					source.Pause();
					addPaused(source.clip.name);
				} else if (!pause && isPaused(source.clip.name)) {
					source.Play(); //le unpause ne marche plus
					removePaused(source.clip.name);
				}
			}
			
		}
	}
	
	/// <summary>
	/// Each name is stored once, so two sources holding the same clip share one entry.
	/// </summary>
	private void addPaused(string soundName){
		if(paused.Contains(soundName))
			return;
		paused.Add(soundName);
	}
	
	private void removePaused(string soundName){
		if(!paused.Contains(soundName))
			return;
		paused.RemoveAt(paused.IndexOf(soundName));
	}
	
	private void clearPaused(){
		paused.Clear();
	}
	
	private bool isPaused(string soundName){
		return paused.Contains(soundName);
	}
}
