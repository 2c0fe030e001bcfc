using EvviRex.Interfaces.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace EvviRex.Object.DataModel;

/// <summary>
/// A named set of material property values, kept as an .mcxmat XML file:
/// &lt;MaterialTemplate Name="..."&gt;&lt;Property Name="ZBias" Value="4" /&gt;...&lt;/MaterialTemplate&gt;.
/// A value may name another property of the material in braces, e.g. {DiffuseTexture}, or a file name's parts,
/// {DiffuseTexture.NoExtension} and {DiffuseTexture.Extension} (with its dot).
/// </summary>
public class MaterialTemplate
{
    public string Name { get; set; } = string.Empty;

    /// <summary>The file the template was read from or saved to.</summary>
    public string FileName { get; set; } = string.Empty;

    /// <summary>The templates folder beside the program.</summary>
    public static string DefaultFolder => System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "templates");

    /// <summary>Property name and value as text, in the order they are applied.</summary>
    public List<KeyValuePair<string, string>> Values { get; } = new List<KeyValuePair<string, string>>();

    /// <summary>The templates in the folder, by default the templates folder beside the program.</summary>
    public static List<MaterialTemplate> GetTemplates(ITextureCache textureCache, string path)
    {
        if (string.IsNullOrEmpty(path))
            path = DefaultFolder;
        if (!Directory.Exists(path))
            return new List<MaterialTemplate>();
        return Directory.GetFiles(path, "*.mcxmat").OrderBy(f => f).Select(f => Load(new MaterialTemplate(), f)).ToList();
    }

    protected static T Load<T>(T template, string filename) where T : MaterialTemplate
    {
        var root = XElement.Load(filename);
        template.Name = (string)root.Attribute("Name") ?? System.IO.Path.GetFileNameWithoutExtension(filename);
        template.FileName = filename;
        foreach (var property in root.Elements("Property"))
            template.Values.Add(new KeyValuePair<string, string>((string)property.Attribute("Name"), (string)property.Attribute("Value")));
        return template;
    }

    public void Save(string filename)
    {
        new XElement("MaterialTemplate", new XAttribute("Name", Name),
            Values.Select(v => new XElement("Property", new XAttribute("Name", v.Key), new XAttribute("Value", v.Value)))).Save(filename);
        FileName = filename;
    }

    /// <summary>Sets the template's values on the material; properties the material lacks are skipped.</summary>
    public void Apply(ObjectModel objectModel, Material material)
    {
        var properties = TypeDescriptor.GetProperties(material);
        foreach (var value in Values)
        {
            var text = value.Value;
            foreach (PropertyDescriptor other in properties)
            {
                var otherText = Convert.ToString(other.GetValue(material), CultureInfo.InvariantCulture);
                text = text.Replace("{" + other.Name + "}", otherText);
                if (text.Contains("{" + other.Name + "."))
                    text = text.Replace("{" + other.Name + ".NoExtension}", System.IO.Path.ChangeExtension(otherText, null))
                        .Replace("{" + other.Name + ".Extension}", System.IO.Path.GetExtension(otherText));
            }
            PropertyValues.Set(material, value.Key, text);
        }
    }

    public override string ToString() => Name;
}
