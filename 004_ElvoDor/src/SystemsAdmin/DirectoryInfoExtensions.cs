using System;
using System.Collections.Generic;
using System.IO;

namespace SystemsAdmin
{
    public static class DirectoryInfoExtensions
    {

        /// <summary>
        /// Same-named files in the destination are overwritten. Files that exist only in the
        /// destination are left in place.
        /// </summary>
        public static void CopyTo(this DirectoryInfo source, string destDirectory, bool recursive)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (destDirectory == null)
                throw new ArgumentNullException("destDirectory");

            //Check if the source exists
            if (!source.Exists)
                throw new DirectoryNotFoundException("Source directory not found: " + source.FullName);

            DirectoryInfo dest = new DirectoryInfo(destDirectory);

            //Check if the destination exists
            if (!dest.Exists)
                dest.Create();

            //Copy all files from the source directory to the destination directory
            foreach (FileInfo file in source.GetFiles())
                file.CopyTo(Path.Combine(dest.FullName, file.Name), true);

            // A non-recursive copy stops after the top-level files.
            if (!recursive)
                return;

            //Recursively copy all subfolders
            foreach (DirectoryInfo subfolder in source.GetDirectories())
                CopyTo(subfolder, Path.Combine(dest.FullName, subfolder.Name), recursive);
        }
    }
}
