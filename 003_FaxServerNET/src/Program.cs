/*
 * Runs the Spring-configured faxCore's server while a timer calls SendFaxes, disposing the timer
 * before the core.
 */
using System.Threading;
using Spring.Context;
using Spring.Context.Support;

namespace FaxServerNET
{
    class Program
    {
        static void Main(string[] args)
        {
            IApplicationContext context = new XmlApplicationContext("configuration\\applicationContext.XML");
            FaxCore fax_core = (FaxCore)context.GetObject("faxCore");
            // Due time 0 fires at once; RunEverySeconds 30 gives a 30000 ms period.
            Timer send_timer = new Timer(state => fax_core.SendFaxes(), null, 0, fax_core.RunEverySeconds * 1000);
            fax_core.RunServer();
            send_timer.Dispose();
            fax_core.Dispose();
        }
    }
}
