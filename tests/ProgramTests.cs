/*
 * Runs the UniteTexttoSpeech entry point in-process with the given arguments and captures what it
 * writes by pointing Console.Out at a StringWriter. The tests check the voice list separator, the
 * format of the written wave file, and the message printed on bad input.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace UniteTexttoSpeech.Tests
{
    /// <summary>
    /// Runs the program's entry point with the arguments and reads what it writes to the console.
    /// </summary>
    public class ProgramTests
    {
        private const string Message = "It seems that the voice is not installed in your machine or the argements are passed in invalid format.";

        private static string Run(params string[] args)
        {
            var console = new StringWriter();
            // Console.Out stays redirected after this call, and each run sets a new writer, so the
            // result holds only this run's output.
            Console.SetOut(console);
            Assembly.Load("UniteTexttoSpeech").EntryPoint.Invoke(null, new object[] { args });
            return console.ToString();
        }

        [Fact]
        public void VoicesPrintsNamesJoinedWithNoSeparatorAfterTheLast()
        {
            // The trailing newline is trimmed before splitting, so an extra "$#$" after the last
            // name shows up as an empty entry.
            string[] voices = Run("-voices").TrimEnd('\r', '\n').Split("$#$");

            Assert.Contains("English_(America)", voices);
            Assert.DoesNotContain("", voices);
        }

        [Fact]
        public void SpeechTextWritesSixteenKilohertzSixteenBitMonoWave()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");

            // "-5" is read as rate's value, not as a name, because a name needs a letter after the
            // dash.
            string output = Run("-speechtext", "Hello", "there", "world", "-path", path, "-vol", "80", "-rate", "-5", "-voice", "English_(America)");

            byte[] wave = File.ReadAllBytes(path);
            File.Delete(path);
            Assert.Equal("", output);
            // These offsets assume the 44-byte RIFF header: channel count at 22, sample rate at
            // 24, bits per sample at 34, and samples from 44. A nonzero sample shows that sound
            // was written, not silence.
            Assert.Equal(1, BitConverter.ToInt16(wave, 22));
            Assert.Equal(16000, BitConverter.ToInt32(wave, 24));
            Assert.Equal(16, BitConverter.ToInt16(wave, 34));
            Assert.Contains(wave[44..], b => b != 0);
        }

        [Fact]
        public void EmptyVolumeOrMissingVoicePrintsTheMessageAndWritesNothing()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");

            // "-vol" is followed directly by "-rate", which starts a new name, so vol gets an
            // empty value.
            Assert.Equal(Message, Run("-speechtext", "Hi", "-path", path, "-vol", "-rate", "0", "-voice", "English_(America)"));
            Assert.Equal(Message, Run("-speechtext", "Hi", "-path", path, "-vol", "80", "-rate", "0", "-voice", "No_Such_Voice"));
            Assert.False(File.Exists(path));
        }
    }
}
