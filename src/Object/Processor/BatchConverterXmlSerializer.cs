using EvviRex.Interfaces.Events;
using System.ComponentModel;
using System.Xml.Linq;

namespace EvviRex.Object.Processor;

/// <summary>
/// Reads batch files: XML whose root holds one element per operator, in the order they run, named after the
/// operator's type, with an attribute per property value, e.g.
/// &lt;Batch&gt;&lt;RenameTextures RenameMode="FindAndReplace" FindText="old" ReplaceWithText="new" /&gt;&lt;/Batch&gt;.
/// </summary>
public class BatchConverterXmlSerializer
{
    private readonly BatchOperatorFactory _factory;

    public BatchConverterXmlSerializer(BatchOperatorFactory factory)
    {
        _factory = factory;
    }

    /// <summary>Adds the file's operators to the converter; an unknown operator or property is logged and left out.</summary>
    public void Load(string filename, BatchConverter batchConverter)
    {
        foreach (var element in XDocument.Load(filename).Root.Elements())
        {
            var batchOperator = _factory.Create(element.Name.LocalName);
            if (batchOperator == null)
            {
                EventDistributor.Instance.LogMessage("Batch", $"Unknown batch operator {element.Name.LocalName}");
                continue;
            }
            foreach (var attribute in element.Attributes())
            {
                var property = batchOperator.GetType().GetProperty(attribute.Name.LocalName);
                if (property == null || !property.CanWrite)
                    EventDistributor.Instance.LogMessage("Batch", $"{element.Name.LocalName} has no property {attribute.Name.LocalName}");
                else
                    property.SetValue(batchOperator, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(attribute.Value));
            }
            batchConverter.Operators.Add(batchOperator);
        }
    }
}
