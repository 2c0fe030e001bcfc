/*
 * Connects components by reflection. Registering a component links each ITransmit event of it, or
 * of an already registered component, to the matching IReceive method of the other, in both
 * directions. Each link is recorded so that unregistering can detach every handler touching the
 * component. One shared instance serves the program, and a lock guards both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace EvviRex.Interfaces.Events;

/// <summary>
/// Joins the components of the program: every event of an ITransmitX interface of one registered
/// component reaches the IReceiveX method of each registered component, itself included.
/// </summary>
public class EventDistributor
{
    private class Link
    {
        /// <summary>
        /// Holds the exact delegate that was added, because RemoveEventHandler needs that same
        /// delegate to detach it.
        /// </summary>
        public object Transmitter;
        public object Receiver;
        public EventInfo Event;
        public Delegate Handler;
    }

    private readonly object _lock = new object();
    private readonly List<object> _components = new List<object>();
    private readonly List<Link> _links = new List<Link>();

    public static EventDistributor Instance { get; } = new EventDistributor();

    public void RegisterComponent(object component)
    {
        lock (_lock)
        {
            // Registering twice would add the same handlers again and deliver each event twice, so
            // duplicates are skipped.
            if (_components.Contains(component))
                return;
            _components.Add(component);
            foreach (var other in _components)
            {
                // The loop reaches the new component itself, so it receives its own events. The
                // reverse call is skipped in that case because it would subscribe the handler a
                // second time.
                Connect(component, other);
                if (other != component)
                    Connect(other, component);
            }
        }
    }

    public void UnRegisterComponent(object component)
    {
        lock (_lock)
        {
            foreach (var link in _links.Where(l => l.Transmitter == component || l.Receiver == component).ToList())
            {
                link.Event.RemoveEventHandler(link.Transmitter, link.Handler);
                _links.Remove(link);
            }
            _components.Remove(component);
        }
    }

    /// <summary>
    /// Sends a message to every registered IReceiveEventLogMessages.
    /// </summary>
    public void LogMessage(string sender, string message)
    {
        List<IReceiveEventLogMessages> receivers;
        // The receivers are copied under the lock and called outside it, so registrations made
        // during delivery do not disturb the loop.
        lock (_lock)
            receivers = _components.OfType<IReceiveEventLogMessages>().ToList();
        var messages = new List<EventLogMessage> { new EventLogMessage(sender, message) };
        foreach (var receiver in receivers)
            receiver.OnEventLogMessages(messages);
    }

    private void Connect(object transmitter, object receiver)
    {
        foreach (var transmitInterface in transmitter.GetType().GetInterfaces().Where(i => i.Name.StartsWith("ITransmit")))
        {
            // Pairs interfaces by name: ITransmitFoo matches IReceiveFoo in the same namespace on
            // the receiver.
            var receiveInterface = receiver.GetType().GetInterface(transmitInterface.Namespace + ".IReceive" + transmitInterface.Name.Substring("ITransmit".Length));
            if (receiveInterface == null)
                continue;
            // Takes the first method only, so each IReceive interface is expected to declare one
            // method whose signature fits the event's delegate. Otherwise CreateDelegate throws.
            var method = receiveInterface.GetMethods()[0];
            foreach (var eventInfo in transmitInterface.GetEvents())
            {
                var handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, receiver, method);
                eventInfo.AddEventHandler(transmitter, handler);
                _links.Add(new Link { Transmitter = transmitter, Receiver = receiver, Event = eventInfo, Handler = handler });
            }
        }
    }
}
