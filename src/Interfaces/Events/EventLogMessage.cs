/*
 * One log entry, stamped with the local time of its creation and handed to
 * IReceiveEventLogMessages receivers.
 */
using System;

namespace EvviRex.Interfaces.Events;

public class EventLogMessage
{
    public EventLogMessage(string sender, string message)
    {
        Time = DateTime.Now;
        Sender = sender;
        Message = message;
    }

    public DateTime Time { get; }
    public string Sender { get; }
    public string Message { get; }
}
