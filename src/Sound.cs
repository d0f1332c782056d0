/*
 * Plays music and sound effects through the Sound component on a GameObject named Sound, reached
 * by the static methods through getInstance. Music runs on two pairs of looping sources, each a
 * main track plus a secondary layer. Starting a group puts a random clip from it on the idle pair
 * at volume zero. adjustVolumes, run every Update, fades each playing source toward its
 * getDesiredVolume level, so the new pair fades in while the old fades out and is stopped at zero.
 * Effects are one-shots on a ring of child sources moved onto the sounding object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Sound : MonoBehaviour {
		static readonly public string version = "0.4.1"; //DO NOT CHANGE
		private static Sound instance;
		public bool paused = false;
		
		/// <summary>
		/// The music lists are parallel by clip index: musicGroups needs an entry for every
		/// bgmClips index, bgmVolumes and loop are read at the chosen index, and secClips may be
		/// shorter.
		/// </summary>
		public List<AudioClip> bgmClips = new List<AudioClip>();
		public List<float> bgmVolumes = new List<float>();
		public List<AudioClip> secClips = new List<AudioClip>();
		public List<float> secVolumes = new List<float>();
		public List<bool> loop = new List<bool>();
		public List<Music> musicGroups = new List<Music>();

		//this holds the audiosource that are playing music
		private AudioSource mxSourceA;
		private AudioSource mxSecSourceA;
		private AudioSource mxSourceB;
		private AudioSource mxSecSourceB;
		/// <summary>
		/// Holds the sources in the order A, secondary A, B, secondary B; that index keys
		/// lerpStarts, origVolumes and direction.
		/// </summary>
		private List<AudioSource> musicSources;

		private Music groupPlaying = Music.NONE;
		//the index of bgm in atlas we are playing
		private int indexPlaying;

		/// <summary>
		/// Music level is clip volume times layer volume, mxVolume and masterVolume, times
		/// pauseVolume while paused, clamped to 0..1.
		/// </summary>
		public float masterVolume=1;

		public float secVolume=1;
		public float bgmVolume=1;
		public float sfxVolume=1;
		public float mxVolume=1;
		public float pauseVolume=1;

		/// <summary>
		/// Fade lengths in seconds: adjustVolumes divides the time since a fade began by pauseFade
		/// while paused, otherwise fadeOut when lowering and fadeIn when raising.
		/// </summary>
		public float pauseFade = 1;

		public float fadeIn = 2;
		public float fadeOut = 2;

		//used so we know if music is still playing
		private bool mxSourceToggle=true;
		/// <summary>
		/// These flags decide whether getDesiredVolume gives the main track and layer any level;
		/// mxSourceToggle above picks the A pair when true.
		/// </summary>
		private bool bgmPlaying = false;
		private bool secLayerPlaying = false;
		
		public float delay=2;

		public int sfxSourceAmount = 4;
		public List<AudioClip> sfxClips = new List<AudioClip>();
		public List<float> sfxVolumes = new List<float>();
		public List<bool> sfxVariations = new List<bool>();
		public List<SoundEffect> sfxGroups = new List<SoundEffect>();
		private List<AudioSource> sfxSources;
		private int currentSfxSource;
		public float pitchVariation;
		public float volumeVariation;
		/// <summary>
		/// Maps each Music or SoundEffect value to its clip indices; enums of different types never
		/// compare equal, so they cannot share an entry.
		/// </summary>
		private Hashtable clipsByGroup = new Hashtable();
		private Hashtable lerpStarts = new Hashtable();
		private Hashtable origVolumes = new Hashtable();
		private Hashtable direction = new Hashtable();

		void Start(){
				DontDestroyOnLoad(this);
				// Must come before playMusic, whose coroutine runs at once and looks up
				// clipsByGroup.
				setupGroups();
			
				//starting song
				playMusic(Music.MAIN_TITLE);
		}

		void Update(){
				if(instance != null){
						adjustVolumes();
				}
		}

		public static Music getMusicPlaying(){
				return getInstance().groupPlaying;
		}

		public static bool isSecondaryMusicPlaying(){
				return getInstance().secLayerPlaying;
		}

		public static void playMusic(Music music){
				Sound sound = getInstance();
				// Nothing playing starts at once; the same group does nothing; otherwise
				// changeMusic fades the old one out and waits first.
				if(getMusicPlaying() != Music.NONE){
						if(music == getMusicPlaying()){
								return;
						}
						sound.StartCoroutine(sound.changeMusic(music));
				}
				else{
					sound.StartCoroutine(sound.playMusicGroup(music));
				}
		}

		public static void stopMusic(bool force) {
				Sound sound = getInstance();
				sound.groupPlaying = Music.NONE;
				sound.bgmPlaying = false;
				sound.secLayerPlaying = false;
				// Without force only the flags change and adjustVolumes fades and stops the track;
				// force stops the current pair at once without toggling.
				if(force){
						AudioSource mxSourceLocal;
						AudioSource mxSecSourceLocal;
						sound.getMxSources(false, out mxSourceLocal, out mxSecSourceLocal);
						mxSourceLocal.Stop();
						mxSecSourceLocal.Stop();
						mxSourceLocal.clip = null;
						mxSecSourceLocal.clip = null;
				}
		}

		public static void stopMusic() {
				stopMusic(false);
		}

		public static void playSecMusic(bool b) {
				getInstance().secLayerPlaying = b;
		}

		public static void pauseMusic(bool b) {
				// While paused, targets are scaled by pauseVolume and a main source at zero is not
				// stopped.
				getInstance().paused = b;
		}

		public void playEffect(SoundEffect effect, Transform transform, AudioSource source) {
				AudioClip clip;
				float volume;
				bool vary;
				this.getSoundEffect(effect, out clip, out volume, out vary);
				if(clip == null) {
						return;
				}
				this.playEffect(clip, volume, vary, transform, source);
		}

		/// <summary>
		/// Indexes the effect lists directly, bypassing groups, and needs an AudioListener in the
		/// scene.
		/// </summary>
		public static void playEffect(int index) {
				Sound sound = getInstance();
				AudioClip clip = sound.sfxClips[index];
				float volume = sound.sfxVolumes[index];
				bool vary = sound.sfxVariations[index];
				AudioSource source = getInstance().getNextSfxSource();
				sound.playEffect(clip, volume, vary, FindObjectOfType<AudioListener>().gameObject.transform, source);
		}

		public static void playEffect(SoundEffect effect, Transform transform) {
				getInstance().playEffect(effect, transform, getInstance().getNextSfxSource());
		}

		public static void playEffect(SoundEffect effect) {
				playEffect(effect, FindObjectOfType<AudioListener>().gameObject.transform);
		}

		public static Loop loopEffect(SoundEffect effect, Transform transform) {
				Sound sound = getInstance();
				AudioSource source = sound.getNextSfxSource();
				Loop loop = new Loop(source, effect, transform);
				return loop;
		}
		public static Loop loopEffect(SoundEffect effect) { 
				return loopEffect(effect, FindObjectOfType<AudioListener>().gameObject.transform);
		}

		/// <summary>
		/// The GameObject named Sound must exist. instance is set before createAudioSources, whose
		/// own getInstance call then returns early instead of recursing, so sources are made once.
		/// </summary>
		public static Sound getInstance() {
				if(instance != null){
						return instance;
				}
				
				GameObject gameObject = GameObject.Find("Sound");
				
				Sound sound = gameObject.GetComponent<Sound>();
				if(sound == null) {
						sound = (Sound)gameObject.AddComponent("Sound");
				}
				instance = sound;
				instance.createAudioSources();
				return instance;
		}

		/**********************************
  **	Private Functions	**
   **********************************/
		private void setupGroups() {
				// Example: sfxGroups ARROW_SHOT, FOOTSTEP_HARD, ARROW_SHOT map ARROW_SHOT to 0, 2
				// and FOOTSTEP_HARD to 1.
				for(int i = 0; i < sfxClips.Count; i++) {
						SoundEffect group = sfxGroups[i];
						if(!clipsByGroup.ContainsKey(group)) {
								List<int> ints = new List<int>();
								ints.Add(i);
								clipsByGroup.Add(group, ints);
						}
						else {
								List<int> indices = (List<int>)clipsByGroup[group];
								indices.Add(i);
								clipsByGroup[group] = indices;
						}
				}
				for(int i = 0; i < bgmClips.Count; i++) {
						Music group = musicGroups[i];
						if(!clipsByGroup.ContainsKey(group)) {
								List<int> ints = new List<int>();
								ints.Add(i);
								clipsByGroup.Add(group, ints);
						}
						else {
								List<int> indices = (List<int>)clipsByGroup[group];
								indices.Add(i);
								clipsByGroup[group] = indices;
						}
				}
		}

		/// <summary>
		/// Walks the ring from currentSfxSource, wrapping at sfxSourceAmount, and returns the first
		/// source with no clip; PlayOneShot leaves clip unset, so one-shot sources stay eligible.
		/// </summary>
		private AudioSource getNextSfxSource() {
				AudioSource newSource = null;
				while(newSource == null) {
						if(currentSfxSource >= sfxSourceAmount) {
								currentSfxSource = 0;
						}
						AudioSource source = sfxSources[currentSfxSource];
						// A source destroyed along with the object it was moved under reads as
						// null and is replaced in the same slot.
						if(source == null) {
								GameObject go = new GameObject("AudioSource");
								go.transform.parent = gameObject.transform;
								source = (AudioSource)go.AddComponent("AudioSource");
								sfxSources.RemoveAt(currentSfxSource);
								sfxSources.Insert(currentSfxSource, source);
						}
						if(source.clip == null) {
								newSource = source;
						}
						currentSfxSource++;
				}
				return newSource;
		}

		private void playEffect(AudioClip clip, float volume, bool vary, Transform transform, AudioSource source) {
				Sound sound = getInstance();
				if(vary) {
						source.pitch = UnityEngine.Random.Range(1 - sound.pitchVariation, 1 + sound.pitchVariation);
						volume = UnityEngine.Random.Range(volume - sound.volumeVariation, volume + sound.volumeVariation);
				}
				else {
						source.pitch = 1;
				}
				// Example: volume 0.8, sfxVolume 0.5 and masterVolume 1 give 0.4.
				volume = volume * sound.sfxVolume * sound.masterVolume;
				// Parenting with a zeroed local pose makes the sound follow the transform; the
				// source stays there afterward.
				source.gameObject.transform.parent = transform;
				source.gameObject.transform.localPosition = new Vector3(0, 0, 0);
				source.gameObject.transform.localRotation =  Quaternion.identity;
				source.PlayOneShot(clip, volume);
		}

		public void getSoundEffect(SoundEffect effect, out AudioClip clip, out float volume, out bool vary) {
				clip = null;
				volume = 0;
				vary = false;
				if(clipsByGroup.ContainsKey(effect)) {
						List<int> indices = (List<int>)clipsByGroup[effect];
						int i = indices[UnityEngine.Random.Range(0, indices.Count)];
						clip = sfxClips[i];
						volume = sfxVolumes[i];
						vary = sfxVariations[i];
				}
				else {
						//no clip with that group
				}
		}

		private void getMxSources(bool toggleSources, out AudioSource mxSourceLocal, out AudioSource mxSecSourceLocal) {
				if(toggleSources) {
						// True switches to the other pair before choosing.
						mxSourceToggle = !mxSourceToggle; //switch sources
				}
				//return properly
				mxSourceLocal = mxSourceToggle ? mxSourceA : mxSourceB;
				mxSecSourceLocal = mxSourceToggle ? mxSecSourceA : mxSecSourceB;
		}

		private void getBgmClip(Music music, out AudioClip clip, out int index) {
				clip = null;
				index = 0;
				if(clipsByGroup.ContainsKey(music)) {
						List<int> indices = (List<int>)clipsByGroup[music];
						index = indices[UnityEngine.Random.Range(0, indices.Count)];
						clip = bgmClips[index];
				}
				else {
						//no clip with that group
				}
		}

		private AudioClip getSecClip(int index){
				if(secClips.Count > index) {
						AudioClip clip = secClips[index];
						if(clip != null){
								return clip;
						}
				}
				return null;
		}

		//function is called in update
		private void adjustVolumes() {
				int numSourcesPlaying = 0;
				for(int i = 0; i < musicSources.Count; i++) {
						//get all the musicSources from the List
						if(!musicSources[i].isPlaying) {
								continue;
						}
						numSourcesPlaying++;
						//first we confirm that the sfx is playing at the desired volume
						float currentVol = musicSources[i].volume;
						// A fade is recorded once, then Lerp sets volume from the start level:
						// from 1 toward 0 with fadeOut 2, one second in gives 0.5.
						float desiredVol = getDesiredVolume(indexPlaying, musicSources[i]);
						//adjust the music volume, but only adjust music that is supposed to be playing
						if(!Mathf.Approximately(currentVol, desiredVol)) {
								//if the lerp hasn't started, set it up.
								if(!lerpStarts.ContainsKey(i)) {
										lerpStarts.Add(i, Time.time);
										origVolumes.Add(i, currentVol);
										direction.Add(i, currentVol>desiredVol?true:false);
								}
								//if for some reason the current volume is going a different direction
								//we need to stop the fade
								if(((bool)direction[i]) != currentVol > desiredVol) {
										lerpStarts.Remove(i);
										origVolumes.Remove(i);
										direction.Remove(i);
										return;
								}
								//else use the thing
								if(Mathf.Abs(currentVol - desiredVol) > 0.01) {
										float start = (float)lerpStarts[i];
										float diff = Time.time - start;
										float frac = diff / getFadeAmount(currentVol, desiredVol);
										musicSources[i].volume = Mathf.Lerp((float)origVolumes[i], desiredVol, frac);
								}
								else {
										musicSources[i].volume = desiredVol;
										lerpStarts.Remove(i);
										origVolumes.Remove(i);
										direction.Remove(i);
								}
						}
						else if(Mathf.Approximately(currentVol, 0)) {
								if(musicSources[i] == mxSourceA || musicSources[i] == mxSourceB) {
										if(!paused) {
												lerpStarts.Remove(i);
												origVolumes.Remove(i);
												direction.Remove(i);
												stopSource(musicSources[i]);
										}
								}
						}
				}
		}

		private float getDesiredVolume(int counter, AudioSource source) {
				float desiredVolume = 0;
				// The main source of the unselected pair always gets zero, fading the old track
				// out after a switch.
				if(mxSourceToggle && (source == mxSourceB) || (!mxSourceToggle && source == mxSourceA)) {
						return desiredVolume;
				}
				if(source == mxSecSourceA || source == mxSecSourceB) {
						if(secLayerPlaying) {
								desiredVolume = secVolumes[counter];
								desiredVolume *= secVolume;
						}
				}
				if(source == mxSourceA || source == mxSourceB) {
						if(bgmPlaying) {
								desiredVolume = bgmVolumes[counter];
								desiredVolume *= bgmVolume;
						}
				}
				// Example: bgmVolumes 0.8, bgmVolume 1, mxVolume 0.5, masterVolume 1, pauseVolume
				// 0.5 while paused give 0.2.
				desiredVolume *= mxVolume;
				desiredVolume *= masterVolume;
				if(paused) {
						desiredVolume *= pauseVolume;
				}
				return Mathf.Clamp(desiredVolume, 0, 1);
		}

		private float getFadeAmount(float currentVol, float desiredVol) {
				if(paused) {
						return pauseFade;
				}
				//if we need to do a volume deduction
				if(currentVol > desiredVol) {
						return fadeOut;
				}
				return fadeIn;
		}

		private void createAudioSources() {
				Sound sound = getInstance();
				//add components to our gameObject
				mxSourceA = (AudioSource)sound.gameObject.AddComponent("AudioSource");
				mxSecSourceA = (AudioSource)sound.gameObject.AddComponent("AudioSource");
				mxSourceB = (AudioSource)sound.gameObject.AddComponent("AudioSource");
				mxSecSourceB = (AudioSource)sound.gameObject.AddComponent("AudioSource");
				mxSourceA.loop=true;
				mxSecSourceA.loop=true;
				mxSourceB.loop=true;
				mxSecSourceB.loop=true;
				//throw them all in a list list
				musicSources = new List<AudioSource>(4){mxSourceA, mxSecSourceA, mxSourceB, mxSecSourceB};
				//make the effect sources
				sfxSources = new List<AudioSource>(sfxSourceAmount);
				for(int i = 0; i < sfxSourceAmount; i++) {
						GameObject go = new GameObject("AudioSource");
						go.transform.parent = gameObject.transform;
						AudioSource source = (AudioSource)go.AddComponent("AudioSource");
						source.rolloffMode = AudioRolloffMode.Linear;
						sfxSources.Add(source);
				}
		}

		public IEnumerator changeMusic(Music music) {
				Sound sound = getInstance();
				stopMusic();
				// The group asked for counts as playing during the wait, so asking for it again
				// does not start it twice, and a later request or a stop replaces it.
				sound.groupPlaying = music;
				yield return new WaitForSeconds(sound.delay);
				if(sound.groupPlaying == music)
						sound.StartCoroutine(sound.playMusicGroup(music));
		}

		public IEnumerator fadeOutQuick(AudioSource source) {
				// Example: volume 0.5 gives 50 steps of 10 ms, falling by 0.01 each.
				int loops = Mathf.RoundToInt(source.volume * 100);
				while(loops > 0) {
						source.volume = (loops) * 0.01f;
						yield return new WaitForSeconds(0.01f);
						loops--;
				}
				source.volume = 0;
				source.Stop();
		}

		public IEnumerator playMusicGroup(Music music) {
				Sound sound = getInstance();
				AudioClip clip;
				int index;
				sound.getBgmClip(music, out clip, out index);
				if(clip == null) {
						yield break;
				}
				AudioSource mxSourceLocal;
				AudioSource mxSecSourceLocal;
				// Starts on the idle pair at zero; adjustVolumes fades it in since bgmPlaying is
				// set below.
				getMxSources(true, out mxSourceLocal, out mxSecSourceLocal);
				mxSourceLocal.volume = 0;
				mxSourceLocal.clip = clip;
				sound.indexPlaying = index;
				mxSourceLocal.loop = loop[index];

				AudioClip secClip = sound.getSecClip(index);
				mxSourceLocal.Play();

				// The layer starts silent and stays at zero until playSecMusic(true).
				if(secClip != null) {
						mxSecSourceLocal.clip = sound.getSecClip(index);
						mxSecSourceLocal.volume = 0;
						mxSecSourceLocal.loop = loop[index];
						mxSecSourceLocal.Play();		
				}
				sound.groupPlaying = music;
				sound.bgmPlaying = true;
				sound.secLayerPlaying = false;
		}

		/// <summary>
		/// Also clears the source's partner in its pair, so stopping a main track silences its
		/// layer.
		/// </summary>
		public void stopSource(AudioSource source) {
				source.Stop();
				source.clip = null;
				source.volume = 0;
				AudioSource linkedSecSource = null;
				if(source == mxSourceA) {
						linkedSecSource = mxSecSourceA;
				}
				else if(source == mxSourceB) {
						linkedSecSource = mxSecSourceB;
				}
				else if(source == mxSecSourceA) {
						linkedSecSource = mxSourceA;
				}
				else if(source == mxSecSourceB) {
						linkedSecSource = mxSourceB;
				}
				if(linkedSecSource != null) {
						linkedSecSource.Stop();
						linkedSecSource.clip = null;
						linkedSecSource.volume = 0;
				}
		}
}
