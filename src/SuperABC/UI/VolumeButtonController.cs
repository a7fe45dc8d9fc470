/*
 * A corner button that mutes or unmutes background music and stores the choice in PlayerPrefs
 * under Volume. Child 0 is shown while the volume is above 0, and child 1 while it is 0. Awake
 * finds the BackgroundMusic object when no source is assigned and restores the saved volume,
 * defaulting to 1.
 */
using UnityEngine;

namespace SuperABC.UI
{
    public class VolumeButtonController : BaseButtonController
    {
        public AudioSource _musicSource;
        private const string backgroundMusicObjName = "BackgroundMusic";
        private const string volumeParamName = "Volume";

        private void Awake()
        {
            transform.localPosition = RecalculateTransform();

            GameObject backgroundMusic;
            if (!_musicSource || _musicSource == null)
            {
                backgroundMusic = GameObject.Find(backgroundMusicObjName);
                if (backgroundMusic)
                    _musicSource = backgroundMusic.GetComponent<AudioSource>();
                else
                    return;
            }

            float lastVolumeParam = PlayerPrefs.GetFloat(volumeParamName, 1.0f);
            transform.GetChild(0).gameObject.SetActive(lastVolumeParam > 0f);
            transform.GetChild(1).gameObject.SetActive(lastVolumeParam <= 0f);
            _musicSource.volume = lastVolumeParam;
        }

        private void OnMouseDownMT()
        {
            OnClick();
        }

        public override void OnClick()
        {
            base.OnClick();

            // Without music there is nothing to toggle.
            if (!_musicSource)
                return;

            float currentVolume = _musicSource.volume;
            transform.GetChild(0).gameObject.SetActive(currentVolume <= 0f);
            transform.GetChild(1).gameObject.SetActive(currentVolume > 0f);

            // Any volume above 0, such as 0.5, becomes 0, and 0 becomes 1, so a partial volume is
            // not kept.
            _musicSource.volume = currentVolume > 0f ? 0f : 1f;
            PlayerPrefs.SetFloat(volumeParamName, currentVolume > 0f ? 0f : 1f);
        }
    }
}
