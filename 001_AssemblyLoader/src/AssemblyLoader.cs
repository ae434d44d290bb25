using System;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Collections.ObjectModel;
namespace AssemblyLoader
{
    [Serializable]
    public class AssemblyLoader
    {
        /// <summary>
        /// Copies each file into the folder, loads the managed ones for inspection, and returns all
        /// their types sorted by name. Empty input gives an empty list.
        /// </summary>
        public static ObservableCollection<TypeInfo> LoadAssemblies(string[] paths)
        {

            // Dependencies of inspected assemblies can only be resolved through this event, which
            // gets the handler once however often this is called.
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= AssemblyLoader.ReflectionOnlyAssemblyResolve;
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += AssemblyLoader.ReflectionOnlyAssemblyResolve;

            Assembly assembly;
            ObservableCollection<TypeInfo> types = new ObservableCollection<TypeInfo>();
            string fileName;
            string targetPath;
            // CodeBase is a file URI, so it must be turned into a local path before use.
            string dir = Path.Combine(Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetAssembly(typeof(AssemblyLoader)).CodeBase).LocalPath), "AssemblyFilesLoaded");

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            foreach (string path in paths)
            {
                fileName = Path.GetFileName(path);
                targetPath = Path.Combine(dir, fileName);
                // Files with the same name from different folders overwrite each other, and the
                // last one wins. A copy that an earlier call loaded stays locked, and is the one that
                // loads again.
                if (!AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies().Any(a => string.Equals(a.Location, targetPath, StringComparison.OrdinalIgnoreCase)))
                    File.Copy(path, targetPath, true);
                if (AssemblyLoader.isDotNetAssembly(targetPath))
                {


                    try
                    {
                        assembly = Assembly.ReflectionOnlyLoadFrom(targetPath);
                        Type[] assemblyTypes = assembly.GetTypes();

                        foreach (Type t in assemblyTypes)
                        {
                            types.Add(new TypeInfo(t));
                        }


                    }
                    catch (System.Reflection.ReflectionTypeLoadException ex)
                    {
                        // The types that did load are listed all the same.
                        foreach (Type t in ex.Types.Where(t => t != null))
                        {
                            types.Add(new TypeInfo(t));
                        }
                        foreach (Exception exSub in ex.LoaderExceptions)
                        {
                            Console.Out.WriteLine(exSub.Message);
                        }
                    }
                    catch (BadImageFormatException ex)
                    {
                        Console.Out.WriteLine(ex.Message);
                    }


                }
            }

            // Types are sorted only after all assemblies are read, so the order is by name, not by
            // file.
            types = new ObservableCollection<TypeInfo>(types.OrderBy(t => t.Name));

            return types;
        }

        /// <summary>
        /// Resolves a reflection-only dependency by its simple name plus ".dll" in the folder of the
        /// assembly that needs it, which is the copy folder. If no such file exists, it falls back
        /// to a reflection-only load by full name, which throws if that cannot be found.
        /// </summary>
        public static Assembly ReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args)
        {

            AssemblyName assemblyName = new AssemblyName(args.Name);

            string dependentAssemblyFilename = Path.Combine(Path.GetDirectoryName(args.RequestingAssembly.Location), assemblyName.Name + ".dll");

            //This will often fail.

            if (File.Exists(dependentAssemblyFilename))
            {

                return Assembly.ReflectionOnlyLoadFrom(dependentAssemblyFilename);

            }
            else
            {

                return Assembly.ReflectionOnlyLoad(args.Name);

            }
        }



        /// <summary>
        /// Reports whether the PE file at the given path has a CLI header data directory entry. The
        /// stream is opened read-only and closed on every path.
        /// </summary>
        public static bool isDotNetAssembly(string file)
        {

            //Declare Headers as defined in http://www.microsoft.com/whdc/system/platform/firmware/PECOFF.mspx

            uint dwPESignatureOffset;
            uint dwPESignature;
            ushort wMachine;
            ushort wNumberOfSections;
            uint dwTimestamp;
            uint dwPointerToSymbolTable;
            uint dwNumberOfSymbols;
            ushort wSizeOfOptionalHeader;
            ushort wCharacteristics;

            uint[] dwVirtualAddress = new uint[16];
            // Virtual address Offset and size zoeken.
            // 
            uint[] dwSize = new uint[16];



            Stream fStream = new FileStream(file, FileMode.Open, FileAccess.Read);
            try
            {
                BinaryReader fBinReader = new BinaryReader(fStream);

                //Read Offset Value of the validity structure
                fStream.Position = 0x3c; // Offset location of the Offset
                // Read out see http://www.microsoft.com/whdc/system/platform/firmware/PECOFF.mspx

                dwPESignatureOffset = fBinReader.ReadUInt32();

                //Change Stream Position to PESignature and read it out
                fStream.Position = dwPESignatureOffset;
                dwPESignature = fBinReader.ReadUInt32();

                //Skip to get the File Header
                wMachine = fBinReader.ReadUInt16();
                wNumberOfSections = fBinReader.ReadUInt16();
                dwTimestamp = fBinReader.ReadUInt32();
                dwPointerToSymbolTable = fBinReader.ReadUInt32();
                dwNumberOfSymbols = fBinReader.ReadUInt32();
                wSizeOfOptionalHeader = fBinReader.ReadUInt16();
                wCharacteristics = fBinReader.ReadUInt16();


                //Set offset to  Data Directory
                // Data Directory copied definitions
                // see http://www.microsoft.com/whdc/system/platform/firmware/PECOFF.mspx
                //Offset in File = Offset(Virtual Address – Section[1] Virtual Address)	+	[1] PointerToRawData	+	offAddress(Processimage)

                ushort offAddress;

                // The reader now sits just past the 20-byte file header, on the optional header's
                // magic. Skipping 0x60 bytes of a PE32 optional header (0x70 of a PE32+ one, magic
                // 0x20b) lands on the first data directory entry. If the position exceeds 65535, the
                // conversion throws and the method returns false.
                ushort wMagic = fBinReader.ReadUInt16();
                offAddress = System.Convert.ToUInt16(System.Convert.ToUInt16(fStream.Position) - 2 + (wMagic == 0x20b ? 0x70 : 0x60));
                fStream.Position = offAddress;

                //Array with #16 Datadirectories
                // Entrys
                /*
                 * 0 Export Table
                 * 1 Import Table
                 * 2 Resoure Table
                 * 3 Exception Table
                 * 4 Certificate Table
                 * 5 Base Relocation Table
                 * 6 Debug
                 * 7 Architecture
                 * 8 Global Ptr
                 * 9 TLS Table
                 * 10 Load Config Table
                 * 11 Bound IMport
                 * 12 IAT
                 * 13 delay import Descriptor
                 * 
                 * 14 CLI Header
                 * 
                 */
                for (int i = 0; i < 15; i++)
                {

                    dwVirtualAddress[i] = fBinReader.ReadUInt32();
                    dwSize[i] = fBinReader.ReadUInt32();
                }

                // Cor entrys should be different from zero (if managed file)
                if (dwVirtualAddress[14] == 0)
                {
                    fStream.Close();
                    return false;
                }
                fStream.Close();
                return true;

            }
            catch (System.Exception)
            {

                return (false);
            }
            finally
            {
                fStream.Close();

            }


        }
    }
}
