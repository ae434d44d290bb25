using System.Collections.Generic;

namespace Export2GoogleCalendar
{
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
