/*
 * State lives in two fields; muting suppresses the logs but keeps the BGM name, so unmuting
 * reports it again.
 */
using UnityEngine;

namespace Zensator
{
    // No audio device here: keeps the music and mute state and logs what would play.
    public class JSoundManager : JSingleton<JSoundManager>
    {
        private string _bgm = "";
        private bool _muted;

        public void PlayBGM(string name)
        {
            // A null name becomes "", and "" means no BGM throughout.
            _bgm = name ?? "";
            if (!_muted && _bgm != "")
                Debug.Log("[Sound] BGM " + _bgm);
        }

        /// <summary>
        /// The name is cleared even while muted, so a later unmute reports no BGM.
        /// </summary>
        public void StopBGM()
        {
            if (!_muted && _bgm != "")
                Debug.Log("[Sound] BGM stop");
            _bgm = "";
        }

        public void PlayEffectSync(string name, float volume = 1f, int channel = 0)
        {
            if (!_muted && !string.IsNullOrEmpty(name))
                Debug.Log("[Sound] effect " + name);
        }

        public void MuteSound(bool soundOn)
        {
            _muted = !soundOn;
            // While muted, only the word is logged.
            Debug.Log(_muted ? "[Sound] muted" : "[Sound] on" + (_bgm != "" ? ", BGM " + _bgm : ""));
        }
    }
}
