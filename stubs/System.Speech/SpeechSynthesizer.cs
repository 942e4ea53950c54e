// A stand-in for the Windows speech engine behind System.Speech, which runs on Windows only: it
// hands the speaking to espeak-ng and the wave file's format to sox.
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Speech.AudioFormat;

namespace System.Speech.AudioFormat
{
    public enum AudioBitsPerSample
    {
        Sixteen = 16
    }

    public enum AudioChannel
    {
        Mono = 1
    }

    public class SpeechAudioFormatInfo
    {
        public SpeechAudioFormatInfo(int samplesPerSecond, AudioBitsPerSample bitsPerSample, AudioChannel channel)
        {
            SamplesPerSecond = samplesPerSecond;
            BitsPerSample = (int)bitsPerSample;
            ChannelCount = (int)channel;
        }

        internal readonly int SamplesPerSecond, BitsPerSample, ChannelCount;
    }
}

namespace System.Speech.Synthesis
{
    /// <summary>
    /// An espeak-ng voice: Name is its VoiceName, File what espeak-ng's -v takes.
    /// </summary>
    public class VoiceInfo
    {
        internal VoiceInfo(string name, string file)
        {
            Name = name;
            File = file;
        }

        public string Name { get; }

        internal string File { get; }
    }

    public class InstalledVoice
    {
        internal InstalledVoice(VoiceInfo voiceInfo)
        {
            VoiceInfo = voiceInfo;
        }

        public VoiceInfo VoiceInfo { get; }
    }

    public class SpeechSynthesizer : IDisposable
    {
        private int rate;
        private int volume = 100;
        private VoiceInfo voice;
        private string path;
        private SpeechAudioFormatInfo format;

        /// <summary>
        /// Rate and Volume have no getter in this stub, unlike System.Speech, where both can be
        /// read.
        /// </summary>
        public int Rate
        {
            set { rate = value >= -10 && value <= 10 ? value : throw new ArgumentOutOfRangeException(nameof(value)); }
        }

        public int Volume
        {
            set { volume = value >= 0 && value <= 100 ? value : throw new ArgumentOutOfRangeException(nameof(value)); }
        }

        /// <summary>
        /// One voice for each line after the header of "espeak-ng --voices".
        /// </summary>
        public ReadOnlyCollection<InstalledVoice> GetInstalledVoices()
        {
            return Run("espeak-ng", null, "--voices").Split('\n', StringSplitOptions.RemoveEmptyEntries).Skip(1)
                .Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .Select(columns => new InstalledVoice(new VoiceInfo(columns[3], columns[4])))
                .ToList().AsReadOnly();
        }

        public void SelectVoice(string name)
        {
            voice = GetInstalledVoices().FirstOrDefault(v => v.VoiceInfo.Name == name)?.VoiceInfo
                ?? throw new ArgumentException(name + " is not installed.", nameof(name));
        }

        public void SetOutputToWaveFile(string path, SpeechAudioFormatInfo formatInfo)
        {
            this.path = path;
            format = formatInfo;
        }

        /// <summary>
        /// Does nothing in this stub, while the System.Speech synthesizer releases its resources
        /// here.
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// Unless SelectVoice and SetOutputToWaveFile are called first, this stub fails on the null
        /// voice or format, whereas System.Speech speaks with its default voice to the default
        /// audio device.
        /// </summary>
        public void Speak(string textToSpeak)
        {
            // espeak-ng speaks into a temporary wave file, which sox converts to the format.
            string speech = Path.GetTempFileName();
            try
            {
                int wordsPerMinute = (int)Math.Round(175 * Math.Pow(3, rate / 10.0));
                Run("espeak-ng", textToSpeak, "--stdin", "-v", voice.File, "-s", wordsPerMinute.ToString(), "-a", volume.ToString(), "-w", speech);
                Run("sox", null, speech, "-r", format.SamplesPerSecond.ToString(), "-b", format.BitsPerSample.ToString(),
                    "-c", format.ChannelCount.ToString(), "-t", "wav", path);
            }
            finally
            {
                File.Delete(speech);
            }
        }

        /// <summary>
        /// Runs a program with the input on its standard input and returns its standard output.
        /// </summary>
        private static string Run(string program, string input, params string[] arguments)
        {
            var start = new ProcessStartInfo(program, arguments)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Write(input);
                process.StandardInput.Close();
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(error.Result);
                }
                return output;
            }
        }
    }
}
