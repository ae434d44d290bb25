/*
 * Sends a message by writing it to the console with a phone-speaking prefix.
 */
using System;

namespace SpringNETTester
{
    public class Phone : ICommunicationMedium
    {
        #region ICommunicationMedium Members

        public void Send(string message)
        {
            Console.WriteLine("Speaking on Phone: " + message);
        }

        #endregion
    }
}
