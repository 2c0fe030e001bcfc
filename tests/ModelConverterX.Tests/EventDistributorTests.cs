/*
 * Checks that EventDistributor.Instance passes an object-changed event raised by one registered
 * component to every registered receiver, the sender included, and stops once a component is
 * unregistered. Window both raises events and records whatever it receives.
 */
using EvviRex.Interfaces.Events;
using System.Collections.Generic;
using Xunit;

namespace EvviRex.ModelConverterX.Tests;

public class EventDistributorTests
{
    private class Window : ITransmitObjectChanged, IReceiveObjectChanged, IReceiveSceneryChanged
    {
        public event ObjectChanged ObjectChanged;
        public readonly List<object> Received = new List<object>();

        public void Raise(object obj) => ObjectChanged?.Invoke(ObjectChangeLevel.Nodes, obj, this, "test");
        public void OnObjectChanged(ObjectChangeLevel level, object obj, object sender, string changeDescription) => Received.Add(obj);
        public void OnSceneryChanged(SceneryChangeLevel level, object scenery) => Received.Add(scenery);
    }

    [Fact]
    public void EventsReachEveryRegisteredReceiverUntilUnregistered()
    {
        var a = new Window();
        var b = new Window();
        EventDistributor.Instance.RegisterComponent(a);
        EventDistributor.Instance.RegisterComponent(b);
        // Registering b a second time must not make it receive each event twice.
        EventDistributor.Instance.RegisterComponent(b);

        a.Raise("first");
        Assert.Equal(new object[] { "first" }, a.Received);
        Assert.Equal(new object[] { "first" }, b.Received);

        EventDistributor.Instance.UnRegisterComponent(b);
        a.Raise("second");
        // b is no longer registered, so neither its own receiver nor a's sees "from b".
        b.Raise("from b");
        Assert.Equal(new object[] { "first", "second" }, a.Received);
        Assert.Equal(new object[] { "first" }, b.Received);
        // Instance outlives this test, so a is unregistered before it ends.
        EventDistributor.Instance.UnRegisterComponent(a);
    }
}
