using System;
using System.Linq;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX.Tests;

internal static class Dialogs
{
    /// <summary>
    /// Handles the next modal dialog once it is open. Mono's timer does not tick again while its own tick waits for a
    /// dialog, so a dialog that the handler opens takes a call of its own.
    /// </summary>
    public static Timer OnDialog(Action<Form> handle)
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (dialog == null)
                return;
            timer.Stop();
            handle(dialog);
        };
        timer.Start();
        return timer;
    }
}
