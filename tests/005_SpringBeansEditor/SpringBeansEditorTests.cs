/*
 * Checks SpringBeansEditor's type provider and XML editing commands against SpringNETTester's
 * objects configuration. The first test loads SpringNETTester's assembly into TypesProvider,
 * registers the document's objects by ID and then asks for property names per object ID. The
 * second applies add and remove commands for objects and properties to one XmlDocument. It then
 * checks the names, positions and namespace of the changed elements and the final object count.
 */
using System.Linq;
using System.Xml;
using SpringBeansEditor.Commands;
using SpringBeansEditor.Providers;
using Xunit;

namespace Tests.SpringBeansEditorPart
{
    public class SpringBeansEditorTests
    {
        /// <summary>SpringNETTester's objects XML: messenger, phone and fax.</summary>
        static XmlDocument Document()
        {
            // Loaded afresh on each call, so one test's edits never reach another's document.
            XmlDocument document = new XmlDocument();
            document.Load(Repo.PathOf("006_SpringNETTester/configuration/applicationContext.XML"));
            return document;
        }

        [Fact]
        public void TypesProviderGivesThePropertiesOfEachObjectsLoadedType()
        {
            TypesProvider provider = TypesProvider.GetInstance();
            bool told = false;
            // The callback is set before LoadAssemblies so that its call can be observed.
            provider.OnAssembliesLoaded = () => told = true;

            provider.LoadAssemblies(new[] { typeof(SpringNETTester.Messenger).Assembly.Location });
            provider.AddTypesUsed(Document());

            Assert.True(told);
            Assert.Contains(provider.GetTypesAvailable(), t => t.Name == "SpringNETTester.Fax");
            // GetTypeProperties takes an object ID and returns its type's property names; they are
            // sorted so the comparison does not depend on their order.
            Assert.Equal(new[] { "CommunicationMedium", "NameOfReceiver", "NameOfSender", "NumberOfRepeats" }, provider.GetTypeProperties("messenger").ToArray().OrderBy(n => n));
            // Both phone and an ID absent from the document give an empty result rather than an
            // error.
            Assert.Empty(provider.GetTypeProperties("phone"));
            Assert.Empty(provider.GetTypeProperties("nobody"));

            // Removal needs the ID together with the type it was registered with; a wrong type
            // leaves messenger's entry in place.
            provider.RemoveTypeUsed("messenger", "SpringNETTester.Phone");
            Assert.NotEmpty(provider.GetTypeProperties("messenger"));
            provider.RemoveTypeUsed("messenger", "SpringNETTester.Messenger");
            // Registering courier with messenger's former type makes its properties available
            // under the new ID.
            provider.AddTypeUsed("courier", "SpringNETTester.Messenger");
            Assert.Empty(provider.GetTypeProperties("messenger"));
            Assert.Contains("NumberOfRepeats", provider.GetTypeProperties("courier"));
        }

        [Fact]
        public void CommandsAddAndRemoveObjectsAndProperties()
        {
            XmlDocument document = Document();
            XmlElement messenger = (XmlElement)document.SelectSingleNode("//*[@id='messenger']");
            XmlElement repeats = (XmlElement)messenger.FirstChild;
            IXmlCommand executed = null;
            AddObjectCommand add_object = new AddObjectCommand();
            // OnExecute hands over the command that ran, which Assert.Same later compares.
            add_object.OnExecute += command => executed = command;

            // On the root, AddObjectCommand appends a placeholder object element in the root's
            // namespace.
            add_object.Execute(document, document.DocumentElement);
            // On an object the new property is appended last; on a property it is inserted right
            // after it, so property2 follows repeats.
            new AddPropertyCommand().Execute(document, messenger);
            new AddPropertyCommand().Execute(document, repeats);

            Assert.Same(add_object, executed);
            XmlElement added = (XmlElement)document.DocumentElement.LastChild;
            Assert.Equal("object object1 Namespace.Type, Assembly " + document.DocumentElement.NamespaceURI, added.Name + " " + added.GetAttribute("id") + " " + added.GetAttribute("type") + " " + added.NamespaceURI);
            Assert.Equal("property2", ((XmlElement)repeats.NextSibling).GetAttribute("name"));
            Assert.Equal("property1", ((XmlElement)messenger.LastChild).GetAttribute("name"));

            // Afterwards messenger holds property2, CommunicationMedium and property1, and only
            // the three objects from the file remain.
            new RemovePropertyCommand().Execute(document, repeats);
            new RemoveObjectCommand().Execute(document, added);

            Assert.Equal("property2 CommunicationMedium property1", string.Join(" ", messenger.ChildNodes.Cast<XmlElement>().Select(p => p.GetAttribute("name"))));
            Assert.Equal(3, document.GetElementsByTagName("object").Count);
        }
    }
}
