// Plain stand-in of the audio device of Plugin.SimpleAudioPlayer (not served here): it plays nothing aloud.
namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        bool Load(string fileName);
        double Volume { get; set; }
        void Play();
        bool IsPlaying { get; }
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer CreateSimpleAudioPlayer()
        {
            return new SimpleAudioPlayer();
        }
    }

    /// <summary>
    /// Play only marks the player as playing, which is all that can be seen of a sound here.
    /// </summary>
    class SimpleAudioPlayer : ISimpleAudioPlayer
    {
        string fichero;

        public double Volume { get; set; }
        public bool IsPlaying { get; private set; }

        public bool Load(string fileName)
        {
            fichero = fileName;
            return true;
        }

        public void Play()
        {
            IsPlaying = fichero != null;
        }
    }
}
