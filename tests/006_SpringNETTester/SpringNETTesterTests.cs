/*
 * Runs SpringNETTester's Main on its shipped configuration XML, edited per test, and compares what
 * it prints, so the wiring and the repeat count come from that XML alone.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests.SpringNETTesterPart
{
    public class SpringNETTesterTests
    {
        static string Run(Func<string, string> edit)
        {
            // The edit is applied to the XML text before Main reads it, and a single newline is
            // given as console input.
            return Repo.RunMain(typeof(SpringNETTester.Messenger).Assembly, "006_SpringNETTester", edit, "\n");
        }

        [Fact]
        public void StartSpeaksOnPhoneNumberOfRepeatsTimes()
        {
            string printed = Run(xml => xml);

            Assert.Equal(string.Concat(Enumerable.Repeat("Speaking on Phone: Hello World" + Environment.NewLine, 3)), printed);
        }

        [Fact]
        public void RefToFaxSwitchesMedium()
        {
            string printed = Run(xml => xml.Replace("ref=\"phone\"", "ref=\"fax\""));

            Assert.Equal(string.Concat(Enumerable.Repeat("Faxing Hello World" + Environment.NewLine, 3)), printed);
        }

        [Fact]
        public void NoRepeatsSendsNothing()
        {
            // With NumberOfRepeats set to 0, nothing at all is printed.
            Assert.Equal("", Run(xml => xml.Replace("name=\"NumberOfRepeats\" value=\"3\"", "name=\"NumberOfRepeats\" value=\"0\"")));
        }
    }
}
