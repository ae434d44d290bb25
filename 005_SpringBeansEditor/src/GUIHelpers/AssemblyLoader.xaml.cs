/*
 * Builds a list of assembly paths in AssembliesList and passes them to the shared TypesProvider
 * instance. Paths come from a multi-select file dialog or from typed text, and Remove drops the
 * selected entry. Load sends every listed path in one call, including paths that were loaded
 * before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SpringBeansEditor.Providers;
using Microsoft.Win32;

namespace SpringBeansEditor.GUIHelpers
{
    /// <summary>
    /// Interaction logic for AssemblyLoader.xaml
    /// </summary>
    public partial class AssemblyLoader : System.Windows.Controls.UserControl
    {
        public AssemblyLoader()
        {
            InitializeComponent();
        }

        private void BrowseBtn_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.FileName = ".Net Assemblies";            
            fd.Filter = ".NET Assemblies (.exe, .dll)|*.exe;*.dll";
            fd.Multiselect = true;

            // ShowDialog returns a nullable bool. A cancel gives false, which leaves the list
            // unchanged.
            if ((bool)fd.ShowDialog())
            {
                string[] fileNames = fd.FileNames;

                foreach (string fileName in fileNames)
                    this.AssembliesList.Items.Add(fileName);
            }
        }

        /// <summary>
        /// Loads all the selected assemblies
        /// </summary>
        private void LoadAssemblies()
        {
            TypesProvider provider = TypesProvider.GetInstance();
            List<string> paths = new List<string>();
            foreach (Object o in this.AssembliesList.Items)
            {
                // Each item is turned back into a path string, and the list order is kept.
                paths.Add(o.ToString());
            }

            provider.LoadAssemblies(paths.ToArray());
        }

        private void AddBtn_Click(object sender, RoutedEventArgs e)
        {
            // The text is added as typed, so empty text or a path already in the list is still
            // added.
            this.AssembliesList.Items.Add(AssembliesToLoadTxt.Text);
        }

        private void RemoveBtn_Click(object sender, RoutedEventArgs e)
        {
            if (this.AssembliesList.SelectedItem != null)
                this.AssembliesList.Items.Remove(this.AssembliesList.SelectedItem);
        }

        private void LoadBtn_Click(object sender, RoutedEventArgs e)
        {
            this.LoadAssemblies();
        }

    }
}
