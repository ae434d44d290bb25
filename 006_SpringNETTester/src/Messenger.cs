/*
 * Resends one message through a pluggable communication medium a configured number of times. The
 * medium and repeat count are settable properties, filled by whoever builds the object, and they
 * must be set before SendMessage runs.
 */
using System;

namespace SpringNETTester
{
    public class Messenger
    {
        private int _numberOfRepeats;
        private ICommunicationMedium _communicationMedium;
        private String _nameOfSender;
        private String _nameOfReceiver;

        public Int32 NumberOfRepeats
        {
            get
            {
                return _numberOfRepeats;
            }
            set
            {
                _numberOfRepeats = value;
            }
        }

        public ICommunicationMedium CommunicationMedium
        {
            get
            {
                return _communicationMedium;
            }
            set
            {
                _communicationMedium = value;
            }
        }

        public String NameOfSender
        {
            get
            {
                return _nameOfSender;
            }
            set
            {
                _nameOfSender = value;
            }
        }

        public String NameOfReceiver
        {
            get
            {
                return _nameOfReceiver;
            }
            set
            {
                _nameOfReceiver = value;
            }
        }


        public void SendMessage(String message)
        {
            // Counts from 1 to NumberOfRepeats inclusive, so a count of 3 sends three times, and a
            // count of zero or below sends nothing.
            for (Int32 i = 1; i <= NumberOfRepeats; i++)
            {
                // When the count is positive, CommunicationMedium must be set, or this throws
                // NullReferenceException.
                CommunicationMedium.Send(message);
            }
        }
    }
}
