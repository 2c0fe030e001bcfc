namespace EvviRex.Object.DataModel;

// Temporary: the ground polygon properties until the material editor's issue adds them with their editor attributes.
public partial class Material
{
    public bool NoZWrite { get; set; }
    public bool NoShadow { get; set; }
    public double ZBias { get; set; }
    public int VisibilityRange { get; set; }
    public string EmissiveTexture { get; set; } = string.Empty;
    public bool HasSeasonalTextures { get; set; }
}
