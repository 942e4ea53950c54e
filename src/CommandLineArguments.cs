using System.Collections.Generic;

namespace UniteTexttoSpeech
{
    /// <summary>
    /// Reads "-name value" arguments: a name is a dash followed by a letter, and its value is the
    /// arguments after it up to the next name, joined by one space.
    /// </summary>
    internal class CommandLineArguments
    {
        private readonly Dictionary<string, List<string>> values = new Dictionary<string, List<string>>();

        public CommandLineArguments(string[] args)
        {
            string name = null;
            foreach (string arg in args)
            {
                // A negative number such as "-5" is a value, not a name.
                if (arg.Length > 1 && arg[0] == '-' && char.IsLetter(arg[1]))
                {
                    name = arg.Substring(1);
                    values[name] = new List<string>();
                }
                else if (name != null)
                {
                    values[name].Add(arg);
                }
            }
        }

        /// <summary>
        /// The value, empty when the name has none, null when it is not given.
        /// </summary>
        public string this[string name]
        {
            get { return values.TryGetValue(name, out List<string> value) ? string.Join(" ", value) : null; }
        }
    }
}
