using System.Xml;
using SpringBeansEditor.Providers;

namespace SpringBeansEditor.Editors
{
    /// <summary>
    /// An editor of one kind of node of the document, shown while such a node is selected.
    /// </summary>
    public interface IEditor
    {
        void OnAssemblyUpdated(TypesProvider reflection_provider);

        void OnXmlUpdated(XmlDocument beans_xml_conf);

        void ShowXMLElement(XmlElement object_element);

        void Show();

        void Hide();
    }
}
