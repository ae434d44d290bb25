/*
 * Edits one bean element. ShowXMLElement copies the element's id and type into the text boxes.
 * Typing in the type box filters the list of known types, and picking a type fills in the type and
 * assembly. Save writes both attributes back into the same element. It also swaps the bean's entry
 * in the shared TypesProvider from the previous id and type to the new ones, then calls
 * OnBeanChanged. So ShowXMLElement must run, and OnBeanChanged must be set, before Save is
 * clicked.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using SpringBeansEditor.Providers;
using AssemblyLoader;
using System.Xml;

namespace SpringBeansEditor.Editors
{
/// <summary>
/// Interaction logic for BeanEditor.xaml
/// </summary>
public partial class BeanEditor : UserControl, IEditor
{
    private XmlElement _xml_element_to_update;
    /// <summary>
    /// These hold the id and type as they were shown, so Save can remove the old entry before
    /// adding the edited one.
    /// </summary>
    private string _prev_id;
    private string _prev_type;
    public delegate void OnBeanChangedDelegate();
    public OnBeanChangedDelegate OnBeanChanged { get; set; }
    

    public BeanEditor()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Replaces the list's contents with the provider's current types, so repeated loads do not
    /// duplicate entries.
    /// </summary>
    public void OnAssemblyUpdated(TypesProvider reflection_provider)
    {
        TypeCmb.Items.Clear();
        ObservableCollection<TypeInfo> types = reflection_provider.GetTypesAvailable();
        foreach (TypeInfo type in types)
        {
            TypeCmb.Items.Add(type);
        }
    }

	public void OnXmlUpdated(XmlDocument beans_xml_conf)
	{
		
	}

    public void ShowXMLElement(XmlElement object_element)
    {
        IDTxt.Text = object_element.Attributes["id"].Value;
        // "Ns.T, Asm, Version=1" splits into "Ns.T" and "Asm"; later parts are dropped. A value
        // without a comma is the type alone, with no assembly.
        string[] type_and_assembly = object_element.Attributes["type"].Value.Split(new[] { ',' });
        if (type_and_assembly.Length > 1)
        {
            TypeTxt.Text = type_and_assembly[0];
            AssemblyTxt.Text = type_and_assembly[1].Trim();
        }
        else
        {
            TypeTxt.Text = type_and_assembly[0];
            AssemblyTxt.Text = "";
        }

        _xml_element_to_update = object_element;
        // These are taken after the split, so the previous type has no assembly part, matching
        // what Save passes to AddTypeUsed.
        _prev_id = IDTxt.Text;
        _prev_type = TypeTxt.Text;
    }

    public void Show()
    {
        Visibility = System.Windows.Visibility.Visible;
    }

    public void Hide()
    {
        Visibility = System.Windows.Visibility.Hidden;
    }

    private void SaveBtn_Click(object sender, RoutedEventArgs e)
    {
        TypesProvider reflection_provider = TypesProvider.GetInstance();
        reflection_provider.RemoveTypeUsed(_prev_id, _prev_type);
        reflection_provider.AddTypeUsed(IDTxt.Text, TypeTxt.Text);

        _xml_element_to_update.Attributes["id"].Value = IDTxt.Text;
        // Rejoined as "Type, Assembly", the form the display split expects; a type without an
        // assembly stays without one.
        _xml_element_to_update.Attributes["type"].Value = TypeTxt.Text + (AssemblyTxt.Text.Length > 0 ? ", " + AssemblyTxt.Text : "");
        OnBeanChanged();
    }

    #region Filtering and Autofill
    private void TypeTxt_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Assigning the filter again makes the list re-test every item against the current text.
        TypeCmb.Items.Filter = NameFilter;
    }

    public bool NameFilter(object item)
    {
        TypeInfo type_info = item as TypeInfo;
        // This is a case-insensitive substring match, so an empty box keeps every type.
        return type_info.Name.ToLower().Contains(TypeTxt.Text.ToLower());
    }

    private void TypeCmb_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // SelectedItem is null when nothing is selected, and then both boxes keep their text.
        TypeInfo type_info = ((ListBox)sender).SelectedItem as TypeInfo;
        if (type_info != null)
        {
            TypeTxt.Text = type_info.Name;
            AssemblyTxt.Text = type_info.AssemblyName;
        }
    }
    #endregion
}
}
