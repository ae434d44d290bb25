/*
 * A button that runs one IXmlCommand on the document and node last passed to SetCurrXMLNode,
 * labelled from the command. Show and Hide only toggle visibility.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using SpringBeansEditor.Commands;

namespace SpringBeansEditor.GUIHelpers
{
/// <summary>
/// Interaction logic for GUICommand.xaml
/// </summary>
public partial class GUICommand : UserControl
{
    private IXmlCommand _command;
    public IXmlCommand Command
    {
        get { return _command; }
        set
        {
            _command = value;
            // The button must already exist here, so both constructors call InitializeComponent
            // first.
            CommandBtn.Content = _command.GetLabel();
        }
    }

    private XmlDocument _xml_data;
    private XmlNode _curr_xml_node;

    public GUICommand()
    {
        InitializeComponent();
    }

    public GUICommand(IXmlCommand command)
    {
        InitializeComponent();
        Command = command;
    }

    public void SetCurrXMLNode(XmlDocument xml_data, XmlNode curr_xml_node)
    {
        _xml_data = xml_data;
        _curr_xml_node = curr_xml_node;
    }

    private void CommandBtn_Click(object sender, RoutedEventArgs e)
    {
        // Both arguments are null until SetCurrXMLNode has been called.
        Command.Execute(_xml_data, _curr_xml_node);
    }

    public void Show()
    {
        Visibility = System.Windows.Visibility.Visible;
    }

    public void Hide()
    {
        Visibility = System.Windows.Visibility.Hidden;
    }
}
}
