// Stand-in for QFSW.QC (Quantum Console): finds the static methods marked [Command] in the loaded
// assemblies that use the console, and turns a typed line into a call with converted arguments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace QFSW.QC
{
    internal static class CommandTable
    {
        private static readonly Dictionary<string, List<MethodInfo>> Commands =
            new Dictionary<string, List<MethodInfo>>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<Assembly> Scanned = new HashSet<Assembly>();

        private static void Scan()
        {
            string consoleAssembly = typeof(CommandAttribute).Assembly.GetName().Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!Scanned.Add(assembly))
                    continue;
                if (assembly.GetName().Name != consoleAssembly &&
                    assembly.GetReferencedAssemblies().All(a => a.Name != consoleAssembly))
                    continue;

                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                // Only static methods are registered here, whereas Quantum Console also runs
                // [Command] instance methods of MonoBehaviours, finding their targets in the scene
                // through the command's MonoTargetType.
                foreach (Type type in types)
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                foreach (CommandAttribute command in method.GetCustomAttributes<CommandAttribute>())
                {
                    string name = string.IsNullOrEmpty(command.Alias) ? method.Name : command.Alias;
                    if (!Commands.TryGetValue(name, out List<MethodInfo> overloads))
                        Commands[name] = overloads = new List<MethodInfo>();
                    overloads.Add(method);
                }
            }
        }

        /// <summary>
        /// Finds the command of the line's first word whose parameters fit the other words and
        /// converts them; false with the reason when there is none.
        /// </summary>
        public static bool TryBind(string line, out MethodInfo method, out object[] arguments, out string error)
        {
            Scan();
            method = null;
            arguments = null;
            List<string> words = Split(line);
            if (words.Count == 0)
            {
                error = "Empty command.";
                return false;
            }

            if (!Commands.TryGetValue(words[0], out List<MethodInfo> overloads))
            {
                error = $"No command named '{words[0]}'.";
                return false;
            }

            List<string> given = words.Skip(1).ToList();
            error = $"No overload of '{words[0]}' takes {given.Count} argument(s).";
            foreach (MethodInfo candidate in overloads.OrderBy(m => m.GetParameters().Length))
            {
                ParameterInfo[] parameters = candidate.GetParameters();
                int required = parameters.Count(p => !p.HasDefaultValue);
                if (given.Count < required || given.Count > parameters.Length)
                    continue;

                try
                {
                    object[] values = new object[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                        values[i] = i < given.Count ? Convert(given[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
                    method = candidate;
                    arguments = values;
                    error = null;
                    return true;
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
                {
                    error = $"Cannot convert the arguments of '{words[0]}': {e.Message}";
                }
            }

            return false;
        }

        private static object Convert(string word, Type type)
        {
            if (type == typeof(string))
                return word;
            if (type.IsEnum)
                return Enum.Parse(type, word, true);
            if (type == typeof(bool))
                return word == "1" || bool.Parse(word);
            // Any other parameter type goes through Convert.ChangeType, so only IConvertible types
            // such as numbers parse. Types such as Vector3, arrays or lists throw
            // InvalidCastException, so that overload is skipped with an error, whereas Quantum
            // Console has parsers for them.
            return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Splits at spaces; double quotes keep spaces inside one word.</summary>
        private static List<string> Split(string line)
        {
            List<string> words = new List<string>();
            StringBuilder current = new StringBuilder();
            bool quoted = false;
            bool any = false;
            foreach (char c in line ?? "")
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any)
                        words.Add(current.ToString());
                    current.Clear();
                    any = false;
                }
                else
                {
                    current.Append(c);
                    any = true;
                }
            }

            if (any)
                words.Add(current.ToString());
            return words;
        }
    }
}
