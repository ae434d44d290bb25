/*
 * Keeps a bean's id and type, read from an XML element, along with the element itself.
 */
using System.Xml;

namespace SpringBeansEditor.Editors
{
public class Bean
{
    private XmlElement _xml_element_to_update;


    public string ID
    {
        get;
        set;
    }

    public string Type
    {
        get;
        set;
    }

    public void FillFromXMLElement(XmlElement object_element)
    {
        // Throws if the element lacks either attribute, because the indexer then returns null.
        ID = object_element.Attributes["id"].Value;
        Type = object_element.Attributes["type"].Value;
        _xml_element_to_update = object_element;
    }

}
}
