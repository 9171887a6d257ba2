// Stand-in for the Android platform API (Mono.Android): Android.Media recorder and player, plain state machines with no codec behind them.
using System.IO;

namespace Android.Media
{
    public enum AudioSource { Mic = 1 }

    public enum VideoSource { Camera = 1 }

    public enum OutputFormat { ThreeGpp = 1 }

    public enum AudioEncoder { AmrNb = 1 }

    public enum VideoEncoder { H263 = 1 }

    public class AudioManager : Java.Lang.Object
    {
        internal AudioManager() { }
    }

    public class MediaRecorder : Java.Lang.Object
    {
        enum State { Initial, Initialized, Configured, Prepared, Recording, Released }

        State m_state;
        string m_outputFile;

        void Expect(params State[] states)
        {
            if (System.Array.IndexOf(states, m_state) < 0) throw new Java.Lang.IllegalStateException();
        }

        public void SetAudioSource(AudioSource audio_source)
        {
            Expect(State.Initial, State.Initialized);
            m_state = State.Initialized;
        }

        public void SetVideoSource(VideoSource video_source)
        {
            Expect(State.Initial, State.Initialized);
            m_state = State.Initialized;
        }

        public void SetOutputFormat(OutputFormat output_format)
        {
            Expect(State.Initialized);
            m_state = State.Configured;
        }

        public void SetAudioEncoder(AudioEncoder audio_encoder) => Expect(State.Configured);

        public void SetVideoEncoder(VideoEncoder video_encoder) => Expect(State.Configured);

        public void SetVideoSize(int width, int height) => Expect(State.Configured);

        public void SetVideoFrameRate(int rate) => Expect(State.Configured);

        public void SetOutputFile(string path) { Expect(State.Configured); m_outputFile = path; }

        public void SetPreviewDisplay(Views.Surface sv) { }

        // The output file is created here, as the platform recorder does.
        public void Prepare()
        {
            Expect(State.Configured);
            try { File.Create(m_outputFile).Dispose(); }
            catch (System.Exception e) { throw new Java.IO.IOException(e.Message); }
            m_state = State.Prepared;
        }

        public void Start() { Expect(State.Prepared); m_state = State.Recording; }

        public void Stop() { Expect(State.Recording); m_state = State.Initial; }

        public void Reset() { Expect(State.Initial, State.Initialized, State.Configured, State.Prepared, State.Recording); m_state = State.Initial; }

        public void Release() => m_state = State.Released;
    }

    public class MediaPlayer : Java.Lang.Object
    {
        enum State { Idle, Initialized, Prepared, Started, Stopped }

        State m_state;
        string m_path;

        public virtual bool IsPlaying => m_state == State.Started;

        public virtual void Reset() { m_state = State.Idle; m_path = null; }

        public virtual void SetDataSource(string path)
        {
            if (m_state != State.Idle) throw new Java.Lang.IllegalStateException();
            // A missing file passes here and fails only in Prepare; Android's SetDataSource
            // already throws IOException for it.
            m_path = path;
            m_state = State.Initialized;
        }

        public virtual void Prepare()
        {
            if (m_state != State.Initialized && m_state != State.Stopped) throw new Java.Lang.IllegalStateException();
            if (!File.Exists(m_path)) throw new Java.IO.IOException("Prepare failed.: " + m_path);
            m_state = State.Prepared;
        }

        public virtual void Start()
        {
            if (m_state != State.Prepared && m_state != State.Started) throw new Java.Lang.IllegalStateException();
            if (m_state == State.Prepared) System.Console.WriteLine("Sound: " + m_path);
            // Playback never ends here, so IsPlaying stays true until Stop or Reset; on Android it
            // turns false once the sound completes.
            m_state = State.Started;
        }

        public virtual void Stop()
        {
            if (m_state != State.Prepared && m_state != State.Started && m_state != State.Stopped) throw new Java.Lang.IllegalStateException();
            if (m_state == State.Started) System.Console.WriteLine("Sound stopped");
            m_state = State.Stopped;
        }
    }
}
