using System.IO;
using System.Linq;
using Xunit;

namespace Tests.AssemblyLoaderPart
{
    public class AssemblyLoaderTests
    {
        // A managed assembly of the Mono install: Mono.Posix.dll stands beside mscorlib.
        static readonly string Managed = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "Mono.Posix.dll");
        // A native library that the Mono install brings on every architecture.
        const string Native = "/usr/lib/libmono-native.so";

        [Fact]
        public void LoadAssembliesCopiesFilesAndListsTypesSortedWithProperties()
        {
            string text = Path.GetTempFileName();
            File.WriteAllText(text, "not an assembly");

            var types = AssemblyLoader.AssemblyLoader.LoadAssemblies(new[] { Managed, Native, text });

            string copies = Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(AssemblyLoader.AssemblyLoader).Assembly.CodeBase).LocalPath), "AssemblyFilesLoaded");
            Assert.True(File.Exists(Path.Combine(copies, "Mono.Posix.dll")));
            Assert.True(File.Exists(Path.Combine(copies, "libmono-native.so")));
            Assert.True(File.Exists(Path.Combine(copies, Path.GetFileName(text))));
            Assert.NotEmpty(types);
            Assert.All(types, t => Assert.Equal("Mono.Posix", t.AssemblyName));
            Assert.Equal(types.Select(t => t.Name).OrderBy(n => n), types.Select(t => t.Name));
            var stat = types.Single(t => t.Name == "Mono.Unix.UnixFileSystemInfo");
            Assert.Contains("FullName", stat.Properties.Select(p => p.Name));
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
        }
    }
}
