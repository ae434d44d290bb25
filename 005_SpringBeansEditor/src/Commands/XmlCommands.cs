using System.Xml;

namespace SpringBeansEditor.Commands
{
    /// <summary>Raises OnExecute after the change that Change makes.</summary>
    public abstract class XmlCommand : IXmlCommand
    {
        public event XmlCommandExecuted OnExecute;

        public abstract string GetLabel();

        protected abstract void Change(XmlDocument xml_data, XmlNode curr_xml_node);

        public void Execute(XmlDocument xml_data, XmlNode curr_xml_node)
        {
            Change(xml_data, curr_xml_node);
            if (OnExecute != null)
                OnExecute(this);
        }

        /// <summary>
        /// A new element in the selected node's namespace, with key_attribute set to the element's
        /// name and the first number that no such attribute in the document has yet.
        /// </summary>
        protected static XmlElement NewElement(XmlDocument xml_data, XmlNode curr_xml_node, string name, string key_attribute)
        {
            XmlElement element = xml_data.CreateElement(name, curr_xml_node.NamespaceURI);
            int number = 1;
            while (xml_data.SelectSingleNode("//@" + key_attribute + "[. = '" + name + number + "']") != null)
                number++;
            element.SetAttribute(key_attribute, name + number);
            return element;
        }
    }

    /// <summary>On objects: a new object, with an id and a type.</summary>
    public class AddObjectCommand : XmlCommand
    {
        public override string GetLabel() { return "Add Object"; }

        protected override void Change(XmlDocument xml_data, XmlNode curr_xml_node)
        {
            XmlElement new_object = NewElement(xml_data, curr_xml_node, "object", "id");
            new_object.SetAttribute("type", "Namespace.Type, Assembly");
            curr_xml_node.AppendChild(new_object);
        }
    }

    /// <summary>On an object: a new last property of it; on a property: a new property after it.</summary>
    public class AddPropertyCommand : XmlCommand
    {
        public override string GetLabel() { return "Add Property"; }

        protected override void Change(XmlDocument xml_data, XmlNode curr_xml_node)
        {
            XmlElement property = NewElement(xml_data, curr_xml_node, "property", "name");
            if (curr_xml_node.LocalName == "property")
                curr_xml_node.ParentNode.InsertAfter(property, curr_xml_node);
            else
                curr_xml_node.AppendChild(property);
        }
    }

    /// <summary>Removes the selected node.</summary>
    public abstract class RemoveCommand : XmlCommand
    {
        protected override void Change(XmlDocument xml_data, XmlNode curr_xml_node)
        {
            curr_xml_node.ParentNode.RemoveChild(curr_xml_node);
        }
    }

    public class RemoveObjectCommand : RemoveCommand
    {
        public override string GetLabel() { return "Remove Object"; }
    }

    public class RemovePropertyCommand : RemoveCommand
    {
        public override string GetLabel() { return "Remove Property"; }
    }
}
