/*
 * Exposes the stored application settings through ISettingsWrapper by forwarding every member to
 * ModelConverterXSettings.Default. LicenseId is hidden from property grids by Browsable(false).
 */
using EvviRex.Interfaces.Interfaces;
using EvviRex.Utils;
using System.ComponentModel;

namespace EvviRex.ModelConverterX
{
    public class ModelConverterXSettingsWrapper : ISettingsWrapper
    {
        public static void Reset()
        {
            ModelConverterXSettings.Default.Reset();
        }

        public static void Save()
        {
            ModelConverterXSettings.Default.Save();
        }

        [Description("License ID")]
        [Category("License")]
        [Browsable(false)]
        public static int LicenseId { get => ModelConverterXSettings.Default.LicenseId; set => ModelConverterXSettings.Default.LicenseId = value; }
    }
}
