// Stand-in for the IrrKlang sound engine (irrKlang.NET4), with the members that ncid.Net calls.
// A sound device is not rebuilt here: the engine keeps what is playing, its loop flag and its
// volume, and tells a sound's receiver when the sound is stopped. There is no audio output.
namespace IrrKlang
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public enum StreamMode
    {
        AutoDetect,
        NoStreaming,
        Streaming
    }

    public enum StopEventCause
    {
        SoundStoppedByUser,
        SoundStoppedBySourceRemoval,
        SoundFinishedPlaying
    }

    public interface ISoundStopEventReceiver
    {
        void OnSoundStopped(ISound sound, StopEventCause reason, object userData);
    }

    public class ISoundSource
    {
        internal ISoundSource(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class ISound
    {
        ISoundStopEventReceiver receiver;

        internal ISound(string name, bool looped)
        {
            Name = name;
            Looped = looped;
            Volume = 1.0f;
        }

        public string Name { get; private set; }

        public bool Looped { get; private set; }

        public float Volume { get; set; }

        public bool Finished { get; private set; }

        public void setSoundStopEventReceiver(ISoundStopEventReceiver receiver)
        {
            this.receiver = receiver;
        }

        public void Stop()
        {
            if (Finished)
                return;
            // A sound is finished here only after Stop; in irrKlang a sound that is not looped
            // also finishes at its end, and its receiver then gets SoundFinishedPlaying.
            Finished = true;
            if (receiver != null)
                receiver.OnSoundStopped(this, StopEventCause.SoundStoppedByUser, null);
        }
    }

    public class ISoundEngine : IDisposable
    {
        readonly List<ISound> playing = new List<ISound>();

        public ISoundSource AddSoundSourceFromIOStream(Stream stream, string soundName)
        {
            if (stream == null)
                return null;
            return new ISoundSource(soundName);
        }

        /// <summary>
        /// startPaused, streamMode and enableSoundEffects are ignored in this stub, whereas
        /// irrKlang honours them and, for one, starts a sound paused when startPaused is true.
        /// </summary>
        public ISound Play2D(string soundFileName, bool playLooped, bool startPaused, StreamMode streamMode, bool enableSoundEffects)
        {
            if (!File.Exists(soundFileName))
                return null;
            return Start(new ISound(soundFileName, playLooped));
        }

        public ISound Play2D(ISoundSource source, bool playLooped, bool startPaused, bool enableSoundEffects)
        {
            if (source == null)
                return null;
            return Start(new ISound(source.Name, playLooped));
        }

        ISound Start(ISound sound)
        {
            playing.Add(sound);
            return sound;
        }

        public void StopAllSounds()
        {
            foreach (ISound sound in playing.ToArray())
                sound.Stop();
            playing.Clear();
        }

        public void Dispose()
        {
            StopAllSounds();
        }
    }
}
