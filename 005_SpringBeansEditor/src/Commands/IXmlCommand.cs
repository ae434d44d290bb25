using System.Xml;

namespace SpringBeansEditor.Commands
{
    public delegate void XmlCommandExecuted(IXmlCommand command);

    /// <summary>A change to the document at its selected node, offered as a button.</summary>
    public interface IXmlCommand
    {
        /// <summary>Raised after each Execute.</summary>
        event XmlCommandExecuted OnExecute;

        string GetLabel();

        void Execute(XmlDocument xml_data, XmlNode curr_xml_node);
    }
}
