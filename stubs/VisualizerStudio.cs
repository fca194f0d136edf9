// Stand-in for the audio visualizer (VisualizerStudio): while its AudioSource plays, it pulses its
// object's scale on a steady beat, and rests at scale 1 otherwise.
using UnityEngine;

namespace VisualizerStudio.ComponentModel {

	public class BeatScaler : MonoBehaviour {
		public AudioSource source;
		private float beat = 0.5f;
		private float playedTime;

		void Update () {
			float scale = 1f;
			if (source.isPlaying) {
				playedTime += Time.deltaTime;
				//Scaled up to 1.1 for the first 0.1 s of every beat
				if (playedTime % beat < 0.1f) scale = 1.1f;
			}
			transform.localScale = new Vector3(scale, scale, 1f);
		}
	}
}
