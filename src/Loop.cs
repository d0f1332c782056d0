using UnityEngine;

/// <summary>
/// A looping sound effect on one source taken from Sound's effect pool (see Sound.loopEffect).
/// The source keeps the clip while the Loop lives, so the pool, which only hands out sources
/// without a clip, leaves it alone until destroy is called.
/// </summary>
public class Loop {
		private AudioSource source;
		// Seconds play waits before the sound starts.
		private float delay;

		public Loop(AudioSource source, SoundEffect effect, Transform transform) {
				this.source = source;
				Sound sound = Sound.getInstance();
				AudioClip clip;
				float volume;
				bool vary;
				sound.getSoundEffect(effect, out clip, out volume, out vary);
				// Claim the source: with a clip on it the pool skips it.
				source.clip = clip;
				source.loop = true;
				// Volume is scaled as in Sound's playEffect; a loop keeps one pitch.
				source.volume = volume * sound.sfxVolume * sound.masterVolume;
				source.pitch = 1;
				// The source is reparented so the sound follows the given transform.
				source.gameObject.transform.parent = transform;
				source.gameObject.transform.localPosition = new Vector3(0, 0, 0);
				source.gameObject.transform.localRotation = Quaternion.identity;
		}

		public void setDelay(float delay) {
				this.delay = delay;
		}

		// Starts the loop after the set delay.
		public void play() {
				source.PlayDelayed(delay);
		}

		public void stop() {
				source.Stop();
		}

		// Stops the loop and hands the source back to the pool, which takes sources without a clip.
		public void destroy() {
				source.Stop();
				source.clip = null;
		}
}
