using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using System.Collections.Generic;

namespace EvviRex.Object.Processor;

/// <summary>A processor that a batch file can run on each object it converts.</summary>
public interface IBatchOperator
{
    void Perform(ObjectModel objectModel, Scenery scenery);
}

/// <summary>
/// The operators of a batch file, in the order they run. They are made with their services (the texture cache
/// among them) by the BatchOperatorFactory that loads them.
/// </summary>
public class BatchConverter
{
    public BatchConverter(ITextureCache textureCache)
    {
    }

    public List<IBatchOperator> Operators { get; } = new List<IBatchOperator>();
}
