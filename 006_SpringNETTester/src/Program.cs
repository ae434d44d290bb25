/*
 * Loads a Spring.NET XML context, takes its messenger object and sends one greeting through it.
 */
using System;
using Spring.Context;
using Spring.Context.Support;
using Spring.Objects.Factory;


namespace SpringNETTester
{
    class Program
    {
        static void Main(string[] args)
        {
            IApplicationContext context = new XmlApplicationContext("configuration\\applicationContext.XML");
            Messenger messenger = (Messenger) context.GetObject("messenger");
            messenger.SendMessage("Hello World");
            // Waits for Enter so the console output stays visible.
            Console.ReadLine();
        }
    }
}
