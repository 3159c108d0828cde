// Stand-in for AutoCAD's command line: the input that prompts and the host's command loop read
// (stdin lines, with the strings plug-ins send by SendStringToExecute run first, after the current command).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AcadStub
{
    public static partial class CommandLine
    {
        private static readonly LinkedList<string> Pending = new LinkedList<string>();
        private static readonly List<string> Deferred = new List<string>();

        /// <summary>Where typed input comes from (the host sets it; stdin by default).</summary>
        public static TextReader Input { get; set; } = Console.In;
        /// <summary>The command running now ("" between commands).</summary>
        public static string CurrentCommand { get; set; } = "";

        private static System.Collections.Concurrent.BlockingCollection<string> _typed;

        /// <summary>The next input item: sent strings first, then the next typed line; null at the end of input.
        /// While waiting for a typed line, open windows (palettes, modeless dialogs) keep working; what they send runs at once.</summary>
        public static string ReadLine()
        {
            if (Pending.Count > 0) { string s = Pending.First.Value; Pending.RemoveFirst(); return s; }
            if (_typed == null)
            {
                _typed = new System.Collections.Concurrent.BlockingCollection<string>();
                TextReader input = Input;
                new System.Threading.Thread(() => { string l; while ((l = input.ReadLine()) != null) _typed.Add(l); _typed.CompleteAdding(); }) { IsBackground = true }.Start();
            }
            while (true)
            {
                if (_typed.TryTake(out string line, 50)) return line;
                if (_typed.IsCompleted) return null;
                if (System.Windows.Forms.Application.OpenForms.Count > 0) System.Windows.Forms.Application.DoEvents();
                if (Pending.Count > 0) { string s = Pending.First.Value; Pending.RemoveFirst(); return s; }
            }
        }
        /// <summary>Reads an answer to a prompt and echoes it after the prompt, as the command line shows it.</summary>
        public static string Answer(string prompt)
        {
            Console.Write(prompt);
            string s = ReadLine();
            Console.WriteLine(s ?? "*Cancel*");
            return s;
        }

        /// <summary>Queues text as if typed: a space or a newline ends an item (an Enter), a LISP expression is one item;
        /// inside a command it runs when the command has ended.</summary>
        public static void Send(string text)
        {
            var items = new List<string>();
            var sb = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            foreach (char c in text)
            {
                if (quoted) { sb.Append(c); if (c == '"') quoted = false; continue; }
                if (c == '"' && depth > 0) quoted = true;
                if (c == '(') depth++;
                if (c == ')') depth--;
                if (depth <= 0 && (c == ' ' || c == '\n' || c == '\r'))
                {
                    if (c == '\r') continue;
                    items.Add(sb.ToString()); sb.Clear(); depth = 0;
                    continue;
                }
                sb.Append(c);
            }
            if (sb.Length > 0) items.Add(sb.ToString());
            if (CurrentCommand != "") Deferred.AddRange(items);
            else foreach (string i in items) Pending.AddLast(i);
        }
        /// <summary>Called when a command ends: what it sent comes next.</summary>
        public static void CommandEnded()
        {
            CurrentCommand = "";
            for (int i = Deferred.Count - 1; i >= 0; i--) Pending.AddFirst(Deferred[i]);
            Deferred.Clear();
        }
        /// <summary>Puts items in front of the input (the arguments of a (command ...) call).</summary>
        public static void Push(IEnumerable<string> items)
        {
            var list = new List<string>(items);
            for (int i = list.Count - 1; i >= 0; i--) Pending.AddFirst(list[i]);
        }
    }
}
