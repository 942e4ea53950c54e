/*
 * Turns command-line arguments into a spoken WAV file, or prints the installed voice names when
 * the joined arguments are exactly "-voices". Main joins the arguments into one space-separated
 * string, then cuts the speech text, output path and voice name out of it by their positions
 * between flags. Volume and rate come from CommandLineArguments lookups. Any exception ends in one
 * console message.
 */
using System;

namespace UniteTexttoSpeech
{
    using System.Speech.AudioFormat;
    using System.Speech.Synthesis;

    internal class Program
    {
        private static void Main(string[] args)
        {
            try
            {    // Initialize a new instance of the SpeechSynthesizer.
                using SpeechSynthesizer synth = new SpeechSynthesizer();

                #region  instiate the variables

                var installedVoices = synth.GetInstalledVoices();
                string speechtext = string.Empty;
                string address = string.Empty;
                string volume = string.Empty;
                string rate = string.Empty;
                string voice = string.Empty;
                CommandLineArguments cmd = new CommandLineArguments(args);
                // Positional slicing below works on this joined string, which always ends in a
                // trailing space.
                var Arguments = GetArguments(args);
                #endregion

                if (Arguments.Trim() == "-voices")
                {
                    string VoiceList = string.Empty;
                    for (int i = 0; i < installedVoices.Count; i++)
                    {
                        // Names are joined with "$#$" and no separator follows the last name. With
                        // no voices installed, an empty line is printed.
                        if (i == installedVoices.Count - 1)
                            VoiceList += installedVoices[i].VoiceInfo.Name;
                        else
                            VoiceList += installedVoices[i].VoiceInfo.Name + "$#$";
                    }
                    Console.WriteLine(VoiceList);
                }
                else
                {
                    #region assigning values of variable
                    if (cmd["speechtext"] != null)
                    {
                        // 11 is the length of "-speechtext", and the text runs up to the last
                        // "-path", keeping its surrounding spaces. If "-path" is missing or comes
                        // earlier, Substring throws and the catch handles it.
                        int start = Arguments.LastIndexOf("-speechtext") + 11;
                        int end = Arguments.LastIndexOf("-path");
                        speechtext = Arguments.Substring(start, end - start);
                        // Turns literal backslash-n pairs typed on the command line into real
                        // newlines.
                        speechtext = speechtext.Replace(@"\n", "\n");
                    }

                    if (cmd["path"] != null)
                    {
                        // The path is everything between "-path" and the last "-vol", so "-path"
                        // must be followed by "-vol" in the command line; the spaces around the
                        // path are dropped.
                        int start = Arguments.LastIndexOf("-path") + 5;
                        int end = Arguments.LastIndexOf("-vol");
                        address = Arguments.Substring(start, end - start).Trim();
                        address = address.Replace(@"\n", "\n");
                    }

                    if (cmd["vol"] != null)
                    {
                        volume = cmd["vol"];
                    }

                    if (cmd["rate"] != null)
                    {
                        rate = cmd["rate"];
                    }

                    if (cmd["voice"] != null)
                    {
                        // Adding 7 skips "-voice" and one space, and the length minus one drops
                        // the trailing space, so "-voice A B " yields "A B". The voice must be the
                        // last option.
                        int start = Arguments.LastIndexOf("-voice") + 7;
                        voice = Arguments.Substring(start, Arguments.Length - start - 1);
                        voice = voice.Replace(@"\n", "\n");
                    }
                    #endregion

                    // A missing rate or volume leaves an empty string, and Convert.ToInt32 then
                    // throws. Out-of-range values are also rejected by the synthesizer.
                    synth.Rate = Convert.ToInt32(rate);
                    synth.Volume = Convert.ToInt32(volume);
                    synth.SelectVoice(voice);
                    // Output is 16 kHz, 16-bit, mono PCM.
                    SpeechAudioFormatInfo output = new SpeechAudioFormatInfo(16000, AudioBitsPerSample.Sixteen, AudioChannel.Mono);
                    synth.SetOutputToWaveFile(address, output);
                    synth.Speak(speechtext);
                }
            }
            catch
            {
                Console.Write("It seems that the voice is not installed in your machine or the argements are passed in invalid format.");
            }
        }

        /// <summary>
        /// Appends each argument followed by one space, so {"-vol","50"} gives "-vol 50 ", and an
        /// empty array gives an empty string.
        /// </summary>
        public static string GetArguments(string[] args)
        {
            string Arguments = string.Empty;
            for (int i = 0; i < args.Length; i++)
            {
                Arguments += args[i] + " ";
            }
            return Arguments;
        }
    }
}
