using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using System.Xml;

namespace SpringBeansEditor.GUIHelpers
{
    /// <summary>
    /// Interaction logic for LoadXML.xaml
    /// </summary>
    public partial class LoadXML : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Reference to the XML containing the beans definition
        /// </summary>
        private XmlDataProvider _dataXml;
        /// <summary>
        /// Get or Set the reference to the XML containing the beans definition
        /// </summary>
        public XmlDataProvider DataXml
        {
            set { _dataXml = value; }
            get { return _dataXml; }
        }
        public LoadXML()
        {
            InitializeComponent();
        }
        #region Interaction with the XML beans definition
        /// <summary>
        /// The click event handler for the Browse button
        /// It opens a file dialog and configures the loading of the selected file in the XML tree
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseXMLFileBtn_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.FileName = "Spring XML file";
            fd.DefaultExt = ".xml";
            fd.Filter = "Spring XML (.xml)|*.xml";

            // The dialog returns false on Cancel, so the path box and the loaded document stay
            // unchanged.
            if ((bool)fd.ShowDialog())
            {
                XmlToLoadTxt.Text = fd.FileName;
                // Assigning Source makes the provider load the chosen file from disk.
                DataXml.Source = new System.Uri(XmlToLoadTxt.Text);
            }
        }

        /// <summary>
        /// It configures the loading of the selected file in the XML tree by the DataXml objecti
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadXmlBtn_Click(object sender, RoutedEventArgs e)
        {
            // The box may be typed by hand; its text must be an absolute path or URI, since the
            // Uri constructor rejects relative or empty text.
            DataXml.Source = new System.Uri(XmlToLoadTxt.Text);
        }

        /// <summary>
        /// Saves the changes performed in the actual XML document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A document must already be loaded. It is written back to the file it was loaded
            // from, even if the path box was edited afterwards.
            DataXml.Document.Save(DataXml.Source.LocalPath);            
        }
        /// <summary>
        /// The click handler for the newXML button. 
        /// After the selection of a file an empty XML document is created
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewXMLBtn_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog fd = new SaveFileDialog();
            fd.FileName = "applicationContext.xml";
            fd.DefaultExt = ".xml";
            fd.Filter = "Spring XML (.xml)|*.xml";

            if ((bool)fd.ShowDialog())
            {
                XmlToLoadTxt.Text = fd.FileName;
                // The file must exist on disk with a root element before it is set as Source,
                // because the provider reads it from there.
                XmlTextWriter writer = new XmlTextWriter(XmlToLoadTxt.Text, System.Text.Encoding.UTF8);
                writer.Formatting = System.Xml.Formatting.Indented;
                writer.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");                
                writer.WriteStartElement("objects");

                // Close also ends the open "objects" element, so the file holds an empty root. The
                // writer must be closed before the load below so the file is complete.
                writer.Close();

                DataXml.Source = new System.Uri(XmlToLoadTxt.Text);
            }
        }
        #endregion 
    }
}
