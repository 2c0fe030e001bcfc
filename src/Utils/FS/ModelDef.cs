/*
 * Loads the animation names from modeldef.xml beside the executable once, on first access to
 * Instance, and answers case-insensitive lookups against them. A missing file logs a message and
 * leaves the list empty.
 */
using EvviRex.Interfaces.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace EvviRex.Utils.FS;

/// <summary>
/// The simulator's animation names, read once from modeldef.xml in the program's folder
/// (&lt;Animation name="..."/&gt; elements).
/// </summary>
public class ModelDef
{
    private static ModelDef _instance;

    private readonly List<string> _animationNames = new List<string>();

    private ModelDef()
    {
        var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "modeldef.xml");
        if (!File.Exists(file))
        {
            EventDistributor.Instance.LogMessage("ModelDef", $"{file} not found: no animation names known");
            return;
        }
        // Every Animation element at any depth counts; elements with no name attribute or an empty
        // one are skipped.
        _animationNames.AddRange(XDocument.Load(file).Descendants("Animation")
            .Select(a => (string)a.Attribute("name")).Where(n => !string.IsNullOrEmpty(n)));
    }

    public static ModelDef Instance => _instance ??= new ModelDef();

    public IEnumerable<string> GetAnimationNames() => _animationNames;

    public bool ContainsAnimation(string name) => _animationNames.Contains(name, StringComparer.OrdinalIgnoreCase);
}
