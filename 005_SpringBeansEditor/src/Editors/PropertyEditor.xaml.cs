/*
 * Edits one property element of a beans XML document through a form. ShowXMLElement fills the name
 * box from TypesProvider using the parent element's id, fills the value and ref boxes, and
 * remembers the element. SaveBtn_Click then writes the boxes back into that element, so an element
 * must be shown before saving. OnXmlUpdated lists the id of every "object" element. Typing in
 * RefTxt filters that list, and picking an entry copies it into RefTxt.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using SpringBeansEditor.Providers;
using System.Xml;

namespace SpringBeansEditor.Editors
{
    /// <summary>
    /// Interaction logic for PropertyEditor.xaml
    /// </summary>
    public partial class PropertyEditor : System.Windows.Controls.UserControl, IEditor
    {
        #region tag names and attributes
        private const string NAME_ATTR = "name";
        private const string VALUE_ATTR = "value";
        private const string REF_ATTR = "ref";

        private const string OBJ_TAG_NAME = "object";
        private const string OBJ_ID_ATTR = "id";

        #endregion

        /// <summary>
        /// Set by ShowXMLElement and written by SaveBtn_Click, so it stays null until an element
        /// has been shown.
        /// </summary>
        private XmlElement _xml_element_to_update;

        #region implementation of IEditor
        public PropertyEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called when the loaded assemblies are updated
        /// </summary>
        /// <param name="reflection_provider"></param>
        public void OnAssemblyUpdated(TypesProvider reflection_provider)
        {
            //no need to do anything when the assemblies are updated
        }


        public void OnXmlUpdated(XmlDocument beans_xml_conf)
        {
            // The list is cleared first so that repeated calls do not pile up ids from earlier
            // documents.
            this.ObjectIDsLst.Items.Clear();
            // GetElementsByTagName matches "object" elements at any depth, in document order.
            XmlNodeList objects = beans_xml_conf.GetElementsByTagName(OBJ_TAG_NAME);
            foreach (XmlNode elem in objects)
            {
                XmlAttribute idAttr = elem.Attributes[OBJ_ID_ATTR];
                // Objects without an id attribute are skipped, since a ref could not point to
                // them.
                if (idAttr != null)
                    this.ObjectIDsLst.Items.Add(idAttr.Value);
            }
        }


        public void ShowXMLElement(XmlElement object_element)
        {
            // The parent element must carry an id attribute and the shown element a name
            // attribute, or reading Value fails.
            string object_id = object_element.ParentNode.Attributes[OBJ_ID_ATTR].Value;
            TypesProvider provider = TypesProvider.GetInstance();
            this.NameCmb.ItemsSource = provider.GetTypeProperties(object_id);
            this.NameCmb.SelectedItem = object_element.Attributes[NAME_ATTR].Value;
            // Text is set as well, so the name still shows when it is not among the items supplied
            // by the provider.
            this.NameCmb.Text = object_element.Attributes[NAME_ATTR].Value;

       
            if (object_element.HasAttribute(VALUE_ATTR))
            {
                this.ValueTxt.Text = object_element.Attributes[VALUE_ATTR].Value;
            }
            else
            {
                // A missing attribute shows as an empty box, which SaveBtn_Click treats as "remove
                // the attribute".
                this.ValueTxt.Text = "";
            }
           

            if (object_element.HasAttribute(REF_ATTR))
            {
                this.RefTxt.Text = object_element.Attributes[REF_ATTR].Value;
            }
            else
            {
                this.RefTxt.Text = "";
            }

            this._xml_element_to_update = object_element;
        }

        public void Show()
        { 
            this.Visibility = System.Windows.Visibility.Visible;
        }

        public void Hide()
        {
            this.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            // The name attribute is overwritten in place, so it must already exist on the element.
            this._xml_element_to_update.Attributes[NAME_ATTR].Value = this.NameCmb.Text;

            // Empty text removes the attribute instead of writing value="". The element can
            // therefore end up with value, ref, both or neither.
            if (this.ValueTxt.Text.Length > 0)
            {
                this._xml_element_to_update.SetAttribute(VALUE_ATTR, this.ValueTxt.Text);
            }
            else
            {
                this._xml_element_to_update.RemoveAttribute(VALUE_ATTR);
            }

            if (this.RefTxt.Text.Length > 0)
            {
                this._xml_element_to_update.SetAttribute(REF_ATTR, this.RefTxt.Text);
            }
            else
            {
                this._xml_element_to_update.RemoveAttribute(REF_ATTR);
            }


        }

        #region filter ID references
        private void RefTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Assigning Filter makes the list view re-run NameFilter on every id against the
            // current text.
            this.ObjectIDsLst.Items.Filter = new System.Predicate<Object>(NameFilter);
        }

        /// <summary>
        /// Filter the object/bean IDs that are list in the ObjectIDLst ListBox 
        /// </summary>
        /// <param name="item">
        /// ID of an object/bean
        /// </param>
        /// <returns></returns>
        public bool NameFilter(Object item)
        {
            string ObjectId = item as string;

            // This is a case-insensitive substring match. For example, "dao" matches "userDao",
            // and empty text matches every id.
            return ObjectId.ToLower().Contains(this.RefTxt.Text.ToLower());
        }
        #endregion

        /// <summary>
        /// When selecting an object ID in the ListBox the content appears in the corresponding textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ObjectIDsLst_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The result is null when the selection is cleared, and then RefTxt keeps its text.
            // Setting RefTxt.Text also fires RefTxt_TextChanged, which refilters the list.
            string SelectedItem = ((ListBox)sender).SelectedItem as String;
            if(SelectedItem != null)
                this.RefTxt.Text = SelectedItem;
        }
    }
}
