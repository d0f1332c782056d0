/*
 * Shows calls to Sound's static API: starting, stopping, querying and pausing music, toggling the
 * secondary layer, and playing effects at the listener or on this object.
 */
using UnityEngine;
 
public class SoundExample : MonoBehaviour {
	public void ExampleUsages() {
		Sound.playMusic(Music.DUNGEON_EARTH);
		Sound.stopMusic();
		// Forced stop silences the current pair at once instead of fading it.
		Sound.stopMusic(true);
		Music nowPlayingMusic = Sound.getMusicPlaying();
		Sound.playSecMusic(true);
		Sound.playSecMusic(false);
		Sound.pauseMusic(true);
		Sound.pauseMusic(false);
		Sound.playEffect(SoundEffect.ARROW_SHOT);
		Sound.playEffect(SoundEffect.ARROW_SHOT, gameObject.transform);//effect will follow gameObject
		
		Loop soundEffect = Sound.loopEffect(SoundEffect.FOOTSTEP_HARD);
		Loop loopingEffect = Sound.loopEffect(SoundEffect.FOOTSTEP_HARD, gameObject.transform);//effect will follow gameObject
		soundEffect.setDelay(2);
		soundEffect.play();
		soundEffect.stop();
		soundEffect.destroy();
	}

}
