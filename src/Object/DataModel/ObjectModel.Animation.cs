using System.Linq;

namespace EvviRex.Object.DataModel;

public partial class ObjectModel
{
    /// <summary>The longest declared length of the object's animations, in frames; 0 without animations.</summary>
    public double GetAnimationLength() =>
        NodeList.SelectMany(n => n.Animations).Select(a => a.Length).DefaultIfEmpty(0).Max();
}
