using EvviRex.Utils;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX
{
    internal static class CheckLicense
    {
        /// <summary>
        /// The dialog appears only while LicenseId still holds its default of 0. Accepting stores a
        /// random id in the settings, and declining leaves it at 0.
        /// </summary>
        public static bool HasValidLicense()
        {
            if (ModelConverterXSettings.Default.LicenseId == 0)
            {
                LicenseForm box = new LicenseForm();
                box.ShowDialog();
                if (box.DialogResult == DialogResult.OK)
                {
                    // The user has agreed with the license agreement.
                    ModelConverterXSettings.Default.LicenseId = RandomHelper.Instance.Next(1000000);
                    return true;
                }
                else
                {
                    // The user does not agree to the license agreement.
                    return false;
                }
            }
            return true;
        }
    }
}
