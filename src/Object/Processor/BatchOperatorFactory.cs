using EvviRex.Interfaces.Interfaces;
using System;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>Makes the batch operators of this program by their type name, each with the services its constructor takes.</summary>
public class BatchOperatorFactory
{
    private readonly object[] _services;

    /// <param name="services">further services an operator's constructor may take; null when there are none</param>
    public BatchOperatorFactory(ITextureCache textureCache, ITextureWriter textureWriter, params object[] services)
    {
        _services = new object[] { textureCache, textureWriter }.Concat(services ?? new object[0]).Where(s => s != null).ToArray();
    }

    /// <summary>The operator of that type name, or null when there is none or its constructor takes a service the factory lacks.</summary>
    public IBatchOperator Create(string typeName)
    {
        var type = typeof(IBatchOperator).Assembly.GetTypes()
            .FirstOrDefault(t => t.Name == typeName && !t.IsAbstract && typeof(IBatchOperator).IsAssignableFrom(t));
        var constructor = type?.GetConstructors().OrderByDescending(c => c.GetParameters().Length)
            .FirstOrDefault(c => c.GetParameters().All(p => Service(p.ParameterType) != null));
        return (IBatchOperator)constructor?.Invoke(constructor.GetParameters().Select(p => Service(p.ParameterType)).ToArray());
    }

    private object Service(Type type) => _services.FirstOrDefault(type.IsInstanceOfType);
}
