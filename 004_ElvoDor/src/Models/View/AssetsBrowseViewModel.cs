/*
 * Collects the file list for the editor's asset browser. GetAssets walks a folder tree recursively
 * and stores each file as a URL-style string in WebsiteAssets. UrlPrefixToBase carries the prefix
 * the controller computed for the view.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ElvoDor.Models.View
{
    public class AssetsBrowseViewModel
    {
        private List<string> _assets;
        private string _url_prefix_to_base;

        public List<string> WebsiteAssets
        {
            get
            {
                return _assets;
            }
            set
            {
                _assets = value;
            }
        }

        public string UrlPrefixToBase
        {
            get { return _url_prefix_to_base; }
            set { _url_prefix_to_base = value; }
        }

        public AssetsBrowseViewModel()
        {
            WebsiteAssets = new List<string>();
        }
        /// <summary>
        /// Levels 0 through HowDeepToScan inclusive are read. In each full path, every occurrence
        /// of replace_string becomes url_to_base and backslashes become slashes. With
        /// replace_string "C:\a\" and url_to_base "../", the path "C:\a\img\x.png" becomes
        /// "../img/x.png".
        /// </summary>
        public void GetAssets(string url_to_base, string replace_string, string sourceDir, int recursionLvl, int HowDeepToScan)
        {

            if (recursionLvl <= HowDeepToScan)
            {
                // Process the list of files found in the directory.
                string[] fileEntries = Directory.GetFiles(sourceDir);
                foreach (string fileName in fileEntries)
                {

                    this.WebsiteAssets.Add(fileName.Replace(replace_string, url_to_base).Replace('\\', '/'));

                }




                // Recurse into subdirectories of this directory
                string[] subdirectoryEntries = Directory.GetDirectories(sourceDir);
                foreach (string subdirectory in subdirectoryEntries)
                    if ((File.GetAttributes(subdirectory) & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint)
                        GetAssets(url_to_base, replace_string, subdirectory, recursionLvl + 1, HowDeepToScan);
            }
        }
    }
}
