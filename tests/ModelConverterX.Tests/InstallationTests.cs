/*
 * Runs CheckInstallation.IsInstallationValid against the Visual C++ runtime key under
 * HKEY_LOCAL_MACHINE and the scasm.exe copy in the test output's tools folder. Each test instance
 * saves the key's values and the tool's bytes, then writes a complete set of redistributable
 * values, and Dispose deletes the key and puts both back. Each test then removes or changes one
 * value or the tool and expects a refusal with exactly one message box, which a timer closes.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EvviRex.ModelConverterX.Tests;

/// <summary>
/// CheckInstallation against the registry values of the Visual C++ 2022 redistributable and the tools folder
/// of the test output. The machine's registry values and the tool are put back after each test.
/// </summary>
public class InstallationTests : IDisposable
{
    /// <summary>
    /// Writing under HKEY_LOCAL_MACHINE needs administrator rights.
    /// </summary>
    private const string RedistKey = @"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64";
    private static readonly string Scasm = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tools", "scasm.exe");

    private readonly Dictionary<string, object> _savedValues;
    /// <summary>
    /// Read when the instance is made, so a missing tool fails every test here before it starts.
    /// </summary>
    private readonly byte[] _savedScasm = File.ReadAllBytes(Scasm);

    public InstallationTests()
    {
        // _savedValues stays null when the key does not exist, and Dispose then leaves it deleted.
        using (var key = Registry.LocalMachine.OpenSubKey(RedistKey))
            _savedValues = key?.GetValueNames().ToDictionary(name => name, name => key.GetValue(name));
        // The values the redistributable's installer writes.
        SetRedistValues(new Dictionary<string, object>
            { ["Installed"] = 1, ["Version"] = "v14.44.35211.00", ["Major"] = 14, ["Minor"] = 44, ["Bld"] = 35211, ["Rbld"] = 0 });
    }

    public void Dispose()
    {
        // The second argument false lets the delete pass when the key is already gone.
        Registry.LocalMachine.DeleteSubKeyTree(RedistKey, false);
        if (_savedValues != null)
            SetRedistValues(_savedValues);
        File.WriteAllBytes(Scasm, _savedScasm);
    }

    private static void SetRedistValues(Dictionary<string, object> values)
    {
        using (var key = Registry.LocalMachine.CreateSubKey(RedistKey))
            foreach (var value in values)
                key.SetValue(value.Key, value.Value);
    }

    /// <summary>Runs the check, closing each message box it shows; returns the check's result.</summary>
    private static bool IsInstallationValid(out int messages)
    {
        // A set, so a box seen on several ticks counts once.
        var shown = new HashSet<Form>();
        // A Windows Forms timer ticks on this thread only while a message loop runs, such as the
        // one inside a modal message box, so it closes the box and lets the check return.
        using (var timer = new Timer { Interval = 100 })
        {
            timer.Tick += (s, e) =>
            {
                // Forms that need Invoke belong to another thread and are left alone.
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToList())
                {
                    shown.Add(form);
                    form.Close();
                }
            };
            timer.Start();
            bool valid = CheckInstallation.IsInstallationValid();
            messages = shown.Count;
            return valid;
        }
    }

    [Fact]
    public void CompleteInstallationPasses()
    {
        Assert.True(IsInstallationValid(out int messages));
        Assert.Equal(0, messages);
    }

    [Theory]
    [InlineData(null, 0)]          // not installed
    [InlineData("Installed", 0)]   // uninstalled
    [InlineData("Minor", 29)]      // Visual C++ 2019
    public void MissingRedistributableIsRefused(string valueName, int value)
    {
        // null removes the whole key; otherwise one value of the complete set is overwritten.
        if (valueName == null)
            Registry.LocalMachine.DeleteSubKeyTree(RedistKey);
        else
            SetRedistValues(new Dictionary<string, object> { [valueName] = value });

        Assert.False(IsInstallationValid(out int messages));
        Assert.Equal(1, messages);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void MissingOrResizedToolIsRefused(bool present)
    {
        File.Delete(Scasm);
        if (present)
            File.WriteAllBytes(Scasm, _savedScasm.Take(_savedScasm.Length - 1).ToArray());

        Assert.False(IsInstallationValid(out int messages));
        Assert.Equal(1, messages);
    }
}
