/*
 * The main window routes tree selection to editors and command buttons keyed by lower-case element
 * name. Selecting an element shows its editor, hides every command button, and then shows only
 * those for that name, each bound to the current document and element. A document load registers
 * its types with the TypesProvider singleton. A load, a bean save or an object add or remove then
 * makes every editor reread the document through OnXmlUpdated. When the provider reports loaded
 * assemblies, every editor refreshes its type list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SpringBeansEditor.Editors;
using SpringBeansEditor.Providers;
using SpringBeansEditor.GUIHelpers;
using System.Xml;
using SpringBeansEditor.Commands;

namespace SpringBeansEditor
{
/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
    private Dictionary<string, List<GUICommand>> NodeCommands;
    private Dictionary<string, IEditor> NodeEditors;
    private IEditor _curr_editor = null;
    private XmlDataProvider _dataxml = null;
    private TypesProvider _reflection_provider;

	public MainWindow()
	{
		this.InitializeComponent();

        // This is the provider declared as the "dataxml" resource; commands and the load form work
        // on its Document.
        _dataxml = this.FindResource("dataxml") as XmlDataProvider;

        NodeEditors = new Dictionary<string, IEditor>();
        NodeEditors.Add("object", BeanEditorForm);
        BeanEditorForm.OnBeanChanged = OnBeanChanged;
        NodeEditors.Add("property", PropertyEditorForm);

        NodeCommands = new Dictionary<string, List<GUICommand>>();
        // This must follow InitializeComponent, because AddCommand puts buttons into
        // CommandsPanel.
        InitializeCommands();

        HideAllEditors();
        HideAllCommands();

        _reflection_provider = TypesProvider.GetInstance();
        // Every time assemblies load, the editors are refilled from this provider.
        _reflection_provider.OnAssembliesLoaded = LoadAssemblies;

        LoadXMLForm.DataXml = _dataxml;
	}

    private void InitializeCommands()
    {
        AddObjectCommand add_object = new AddObjectCommand();
        add_object.OnExecute += OnObjectCommandExecuted;
        AddCommand("objects", add_object);

        RemoveObjectCommand remove_object = new RemoveObjectCommand();
        remove_object.OnExecute += OnObjectCommandExecuted;
        AddCommand("object", remove_object);
        AddCommand("object", new AddPropertyCommand());

        AddCommand("property", new AddPropertyCommand());
        AddCommand("property", new RemovePropertyCommand());
    }

    private void AddCommand(string node_name, IXmlCommand new_command)
    {
        if (!NodeCommands.ContainsKey(node_name))
        {
            NodeCommands.Add(node_name, new List<GUICommand>());
        }
        
        GUICommand gui_command = new GUICommand(new_command);
        NodeCommands[node_name].Add(gui_command);

        // All buttons share one panel; visibility alone decides which appear.
        CommandsPanel.Children.Add(gui_command);
    }

    private void HideAllEditors()
    {
        foreach (IEditor editor in NodeEditors.Values)
        {
            editor.Hide();
        }
    }

    private void HideAllCommands()
    {
        foreach (List<GUICommand> commands in NodeCommands.Values)
        {
            foreach (GUICommand command in commands)
            {
                command.Hide();
            }
        }
    }

    private void treeview_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        XmlElement element = e.NewValue as XmlElement;
        if (element != null)
        {
            // The name is lower-cased so that "Object" and "object" pick the same editor and
            // commands.
            string type_name = element.Name.ToLowerInvariant();

            // Elements with no editor leave the current editor on screen.
            if (NodeEditors.ContainsKey(type_name))
            {
                if (_curr_editor != null)
                    _curr_editor.Hide();

                _curr_editor = NodeEditors[type_name];
                _curr_editor.Show();
                _curr_editor.ShowXMLElement(element);
            }

            HideAllCommands();
            if (NodeCommands.ContainsKey(type_name))
            {
                foreach (GUICommand cmd in NodeCommands[type_name])
                {
                    cmd.Show();
                    // Each visible button is bound to the selected element, so a click acts on it.
                    cmd.SetCurrXMLNode(_dataxml.Document, element);
                }
            }
        }
    }

    private void LoadAssemblies()
    {
        foreach (IEditor ed in NodeEditors.Values)
        {
            ed.OnAssemblyUpdated(_reflection_provider);
        }
    }

    void OnBeanChanged()
    {
        foreach (IEditor ed in NodeEditors.Values)
        {
            ed.OnXmlUpdated(_dataxml.Document);
        }
    }

    private void XmlDataProvider_DataChanged(object sender, EventArgs e)
    {
        // Types in the newly loaded document are recorded before the editors are told it changed.
        TypesProvider.GetInstance().AddTypesUsed(_dataxml.Document);
        OnBeanChanged();
    }

    private void OnObjectCommandExecuted(IXmlCommand cmd)
    {
        OnBeanChanged();
    }
}
}
