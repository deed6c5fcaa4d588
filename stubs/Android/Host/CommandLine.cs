// Part of the Android stand-in's host (the phone): splits a device command into words; a word in
// double quotes keeps its spaces ("Cold and flu"), and \" inside one is a quote.
using System.Collections.Generic;
using System.Text;

namespace Android.Host
{
    internal sealed class CommandLine
    {
        private CommandLine()
        {
        }

        internal List<string> Words { get; } = new List<string>();

        internal List<bool> Quoted { get; } = new List<bool>();

        /// <summary>Where each word starts in the line, for commands whose last argument is the rest.</summary>
        internal List<int> Starts { get; } = new List<int>();

        internal string Line { get; private set; }

        internal static CommandLine Parse(string line)
        {
            var c = new CommandLine { Line = line };
            int i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i]))
                {
                    i++;
                    continue;
                }
                c.Starts.Add(i);
                var word = new StringBuilder();
                bool quoted = false;
                bool inQuotes = false;
                while (i < line.Length && (inQuotes || !char.IsWhiteSpace(line[i])))
                {
                    char ch = line[i++];
                    if (ch == '"')
                    {
                        inQuotes = !inQuotes;
                        quoted = true;
                    }
                    else if (ch == '\\' && inQuotes && i < line.Length && line[i] == '"')
                        word.Append(line[i++]);
                    else
                        word.Append(ch);
                }
                c.Words.Add(word.ToString());
                c.Quoted.Add(quoted);
            }
            return c;
        }

        /// <summary>The line from word n on: one quoted word unquoted, else as typed.</summary>
        internal string Rest(int n)
        {
            if (n >= Words.Count)
                return "";
            if (n == Words.Count - 1 && Quoted[n])
                return Words[n];
            return Line.Substring(Starts[n]).TrimEnd();
        }
    }
}
