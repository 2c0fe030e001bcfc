namespace EvviRex.Object.DataModel;

/// <summary>A material template the user keeps in an .mcxmat file of their choice.</summary>
public class MaterialTemplateUser : MaterialTemplate
{
    public static MaterialTemplateUser Read(string filename) => Load(new MaterialTemplateUser(), filename);
}
