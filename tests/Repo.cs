using System;
using System.IO;
using System.Reflection;
using Npgsql;
using Xunit;

// Tests change the working directory and the console, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Repo
    {
        /// <summary>The checkout's root: tests/bin/Debug/net48 is four levels below it.</summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(Repo).Assembly.CodeBase).LocalPath), "../../../.."));

        /// <summary>
        /// Makes a new folder in the temp folder the working directory and creates the given
        /// subfolders in it (by relative names, so that a name such as C:\Faxes stays one folder).
        /// </summary>
        public static void EnterNewFolder(params string[] folders)
        {
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            foreach (string folder in folders)
                Directory.CreateDirectory(folder);
        }

        /// <summary>Runs the SQL on PostgreSQL with the values as parameters @p0, @p1, ...; returns its first value.</summary>
        public static object Sql(string connection_string, string sql, params object[] values)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(connection_string))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                return command.ExecuteScalar();
            }
        }

        public static string PathOf(string relative)
        {
            return Path.Combine(Root, relative);
        }

        /// <summary>
        /// Runs a program's Main in a new folder holding the part's shipped configuration XML, changed
        /// by edit, and the given folders, with the given console input; returns what it printed.
        /// </summary>
        public static string RunMain(Assembly program, string part, Func<string, string> edit, string input, params string[] folders)
        {
            string cwd = Environment.CurrentDirectory;
            TextWriter output = Console.Out;
            TextReader console_input = Console.In;
            StringWriter printed = new StringWriter();
            try
            {
                EnterNewFolder(folders);
                Directory.CreateDirectory("configuration");
                File.WriteAllText("configuration/applicationContext.XML",
                    edit(File.ReadAllText(PathOf(part + "/configuration/applicationContext.XML"))));
                Console.SetOut(printed);
                Console.SetIn(new StringReader(input));
                program.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Console.SetOut(output);
                Console.SetIn(console_input);
            }
            return printed.ToString();
        }
    }
}
