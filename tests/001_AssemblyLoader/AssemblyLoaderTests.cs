/*
 * Tests AssemblyLoader.LoadAssemblies, which copies every given file into the AssemblyFilesLoaded
 * folder beside the loader's assembly and returns type descriptions, each with its properties,
 * only from the files that load as managed assemblies. It also tests isDotNetAssembly, which tells
 * managed files from native and non-PE ones. Helpers build the inputs on the spot: Pe32Plus writes
 * a bare header with one chosen directory entry set, and EmitAssemblyWithDependency saves a pair
 * of dynamic assemblies in which one type's base class lives in the other assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

namespace Tests.AssemblyLoaderPart
{
    public class AssemblyLoaderTests
    {
        // A managed assembly of the Mono install: Mono.Posix.dll stands beside mscorlib.
        static readonly string Managed = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "Mono.Posix.dll");
        // A native library that the Mono install brings on every architecture.
        const string Native = "/usr/lib/libmono-native.so";
        /// <summary>
        /// The folder the loader copies its inputs into, beside the AssemblyLoader assembly;
        /// CodeBase is turned into a local path through Uri.
        /// </summary>
        static readonly string Copies = Path.Combine(Path.GetDirectoryName(new Uri(typeof(AssemblyLoader.AssemblyLoader).Assembly.CodeBase).LocalPath), "AssemblyFilesLoaded");

        [Fact]
        public void LoadAssembliesCopiesFilesAndListsTypesSortedWithProperties()
        {
            string text = Path.GetTempFileName();
            File.WriteAllText(text, "not an assembly");

            // One managed assembly, one native library and one text file go in; all three get
            // copied, but only the first yields types.
            var types = AssemblyLoader.AssemblyLoader.LoadAssemblies(new[] { Managed, Native, text });

            Assert.True(File.Exists(Path.Combine(Copies, "Mono.Posix.dll")));
            Assert.True(File.Exists(Path.Combine(Copies, "libmono-native.so")));
            Assert.True(File.Exists(Path.Combine(Copies, Path.GetFileName(text))));
            Assert.NotEmpty(types);
            Assert.All(types, t => Assert.Equal("Mono.Posix", t.AssemblyName));
            // Names must already come back in the order that OrderBy with the default string
            // comparer gives.
            Assert.Equal(types.Select(t => t.Name).OrderBy(n => n), types.Select(t => t.Name));
            var stat = types.Single(t => t.Name == "Mono.Unix.UnixFileSystemInfo");
            Assert.Contains("FullName", stat.Properties.Select(p => p.Name));
        }

        /// <summary>A PE32+ header (no image behind it) whose one data directory entry set is the given one.</summary>
        static string Pe32Plus(int directory)
        {
            byte[] image = new byte[0x200];
            // Offset 0x3c holds where the header starts, here 0x40, and the writes below are
            // measured from there.
            image[0x3c] = 0x40;
            BitConverter.GetBytes((ushort)0x20b).CopyTo(image, 0x40 + 4 + 20);
            // For directory 14 the value 0x2000 lands at 0x40 + 4 + 20 + 0x70 + 14 * 8 = 0x138,
            // and for directory 12 at 0x128; the rest of the 0x200-byte file stays zero.
            BitConverter.GetBytes(0x2000).CopyTo(image, 0x40 + 4 + 20 + 0x70 + directory * 8);
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, image);
            return file;
        }

        /// <summary>Saves Name.Dependency.dll with class Base, and Name.dll with Plain and Derived : Base, in a new folder.</summary>
        static string[] EmitAssemblyWithDependency(string name)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            Type base_type = null;
            foreach (string assembly in new[] { name + ".Dependency", name })
            {
                AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(assembly), AssemblyBuilderAccess.Save, folder);
                ModuleBuilder module = builder.DefineDynamicModule(assembly, assembly + ".dll");
                // The first pass, for Name.Dependency, defines Base; once base_type is set, the
                // second pass defines Plain and Derived, with Derived's base taken from the first
                // assembly.
                if (base_type == null)
                    base_type = module.DefineType("Base", TypeAttributes.Public).CreateType();
                else
                {
                    module.DefineType("Plain", TypeAttributes.Public).CreateType();
                    module.DefineType("Derived", TypeAttributes.Public, base_type).CreateType();
                }
                builder.Save(assembly + ".dll");
            }
            return new[] { Path.Combine(folder, name + ".Dependency.dll"), Path.Combine(folder, name + ".dll") };
        }

        [Fact]
        public void LoadAssembliesResolvesCopiedDependenciesAndKeepsWhatLoads()
        {
            string cwd = Environment.CurrentDirectory;
            // A fresh name for each run keeps the emitted assemblies apart from earlier ones, and
            // File.Copy below, which does not overwrite, from finding its target already there.
            string name = "A" + Guid.NewGuid().ToString("N");
            string[] copied_before = EmitAssemblyWithDependency(name);
            string[] not_there = EmitAssemblyWithDependency(name + "B");
            // Only the first pair's dependency is placed in the copies folder, so only that pair's
            // Derived can find its base.
            File.Copy(copied_before[0], Path.Combine(Copies, name + ".Dependency.dll"));
            try
            {
                Repo.EnterNewFolder();
                // With Base reachable, both types load and come back sorted, Derived before Plain.
                Assert.Equal(new[] { "Derived", "Plain" }, AssemblyLoader.AssemblyLoader.LoadAssemblies(new[] { copied_before[1] }).Select(t => t.Name));
                // Without the dependency, Derived cannot load and is left out, while Plain from
                // the same file is still listed.
                Assert.Equal(new[] { "Plain" }, AssemblyLoader.AssemblyLoader.LoadAssemblies(new[] { not_there[1] }).Select(t => t.Name));
                // The fake header passes as managed but cannot load, and Mono.Posix's types are
                // still returned, so one failing file does not stop the others.
                Assert.Contains(AssemblyLoader.AssemblyLoader.LoadAssemblies(new[] { Pe32Plus(14), Managed }), t => t.Name == "Mono.Unix.UnixFileSystemInfo");
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void LoadAssembliesOfNothingIsEmpty()
        {
            Assert.Empty(AssemblyLoader.AssemblyLoader.LoadAssemblies(new string[0]));
        }

        [Fact]
        public void IsDotNetAssemblyTellsManagedFromNativeAndNonPe()
        {
            string text = Path.GetTempFileName();
            File.WriteAllText(text, "not an assembly");

            Assert.True(AssemblyLoader.AssemblyLoader.isDotNetAssembly(Managed));
            Assert.False(AssemblyLoader.AssemblyLoader.isDotNetAssembly(Native));
            Assert.False(AssemblyLoader.AssemblyLoader.isDotNetAssembly(text));
            // Only which directory entry is set separates this true from the false for
            // Pe32Plus(12).
            Assert.True(AssemblyLoader.AssemblyLoader.isDotNetAssembly(Pe32Plus(14)));
            Assert.False(AssemblyLoader.AssemblyLoader.isDotNetAssembly(Pe32Plus(12)));
        }
    }
}
