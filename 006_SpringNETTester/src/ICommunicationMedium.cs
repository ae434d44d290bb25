/*
 * Defines the single send operation that Messenger invokes once per repeat.
 */
using System;

namespace SpringNETTester
{
    public interface ICommunicationMedium
    {
        void Send(String message);
    }
}
