/*
 * Plays one background track through a single AudioSource on a 'MusicPlayer' object that survives
 * scene loads. The first Instance access creates that object and reads the 'music' save flag, so
 * save data must be loaded first.
 */
using UnityEngine;

namespace com.selredor.salvation.common
{
    /// <summary>
    /// 背景音乐播放器，首次使用时创建并跨场景保留
    /// </summary>
    public class MusicPlayer : MonoBehaviour
    {
        public enum MUSIC
        {
            UIMusic,
            GameSceneMusic,
        }

        private static MusicPlayer _Instance;

        /// <summary>
        /// 是否停止音乐，创建时取自存档的"music"
        /// </summary>
        public bool IsStopMusic;

        private AudioSource _AudioSource;

        public static MusicPlayer Instance
        {
            get
            {
                if (_Instance == null)
                {
                    var player = new GameObject("MusicPlayer");
                    DontDestroyOnLoad(player);
                    _Instance = player.AddComponent<MusicPlayer>();
                    _Instance._AudioSource = player.AddComponent<AudioSource>();
                    // Music is on when 'music' is true; the value must be a JSON bool.
                    _Instance.IsStopMusic = !(bool)GlobalManager.Instance().SaveData["music"];
                }
                return _Instance;
            }
        }

        /// <summary>
        /// 播放音乐，音乐关闭时不播放，正在播放的音乐不重新开始
        /// </summary>
        public void Play(MUSIC music)
        {
            // IsStopMusic only blocks new Play calls; a track already playing keeps going until
            // Stop.
            if (IsStopMusic)
            {
                return;
            }
            // isPlaying is tested first, so the clip's name is read only while something plays.
            // Asking for the track already playing leaves it running.
            if (_AudioSource.isPlaying && _AudioSource.clip.name == music.ToString())
            {
                return;
            }
            //音乐文件为空白占位
            _AudioSource.clip = new AudioClip { name = music.ToString() };
            _AudioSource.Play();
        }

        public void Stop()
        {
            _AudioSource.Stop();
        }

        public void ChangeVolume(float volume)
        {
            _AudioSource.volume = volume;
        }
    }
}
