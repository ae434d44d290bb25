/*
 * Sends a message by writing it to the console with a fax prefix.
 */
using System;

namespace SpringNETTester
{
    public class Fax : ICommunicationMedium
    {
        #region ICommunicationMedium Members

        public void Send(string message)
        {
            Console.WriteLine("Faxing " + message);
        }

        #endregion
    }
}
