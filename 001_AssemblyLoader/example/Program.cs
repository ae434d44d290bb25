using System;

namespace AssemblyLoaderExample
{
    /// <summary>
    /// Prints every type of the assemblies given as arguments, with its public properties.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            foreach (AssemblyLoader.TypeInfo type in AssemblyLoader.AssemblyLoader.LoadAssemblies(args))
            {
                Console.WriteLine(type.Name + " (" + type.AssemblyName + ")");
                foreach (AssemblyLoader.TypePropertyInfo property in type.Properties)
                {
                    Console.WriteLine("    " + property.Name);
                }
            }
        }
    }
}
