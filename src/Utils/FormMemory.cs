/*
 * Remembers the bounds of each window type across runs, keyed by the form's type name. On load it
 * restores the stored bounds, or else applies the default size. On close it rereads the file,
 * replaces this type's entry and rewrites every line, so other window types keep their entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EvviRex.Utils;

/// <summary>
/// Base form of the tool windows: each window type opens again with the size and position it had when it
/// was last closed, kept in FormMemory.ini (one line "TypeName=x,y,width,height") in the user's
/// application data folder.
/// </summary>
public class FormMemory : Form
{
    private static readonly string MemoryFile = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ModelConverterX", "FormMemory.ini");

    private readonly int _defaultWidth;
    private readonly int _defaultHeight;

    public FormMemory() : this(0, 0)
    {
    }

    /// <param name="width">Default width, 0 keeps the designer's.</param>
    /// <param name="height">Default height, 0 keeps the designer's.</param>
    public FormMemory(int width, int height)
    {
        _defaultWidth = width;
        _defaultHeight = height;
    }

    protected override void OnLoad(EventArgs e)
    {
        Rectangle bounds = ReadMemory().TryGetValue(GetType().Name, out Rectangle stored) ? stored : Rectangle.Empty;
        // Stored bounds are applied only when they overlap some screen's working area, so a window
        // is not placed where no screen shows it.
        if (Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(bounds)))
        {
            // Manual makes the form use the stored location rather than its start position.
            StartPosition = FormStartPosition.Manual;
            Bounds = bounds;
        }
        else
        {
            // A default of 0 keeps the current side, so (0, 400) on a 300x300 form gives 300x400.
            Size = new Size(_defaultWidth > 0 ? _defaultWidth : Width, _defaultHeight > 0 ? _defaultHeight : Height);
        }
        base.OnLoad(e);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // When the form is minimized or maximized, RestoreBounds holds its normal-state rectangle,
        // which is what gets stored.
        Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
        var memory = ReadMemory();
        memory[GetType().Name] = bounds;
        Directory.CreateDirectory(Path.GetDirectoryName(MemoryFile));
        File.WriteAllLines(MemoryFile, memory.Select(m =>
            $"{m.Key}={m.Value.X},{m.Value.Y},{m.Value.Width},{m.Value.Height}"));
        base.OnFormClosed(e);
    }

    private static Dictionary<string, Rectangle> ReadMemory()
    {
        var memory = new Dictionary<string, Rectangle>();
        if (!File.Exists(MemoryFile))
            return memory;
        foreach (var line in File.ReadAllLines(MemoryFile))
        {
            var parts = line.Split('=');
            // A line needs exactly one '=' and four integers; "Form1=10,20,300" is skipped, and so
            // is dropped at the next save.
            var values = parts.Length == 2 ? parts[1].Split(',') : new string[0];
            if (values.Length == 4 && values.All(v => int.TryParse(v, out _)))
            {
                var v = values.Select(int.Parse).ToArray();
                memory[parts[0]] = new Rectangle(v[0], v[1], v[2], v[3]);
            }
        }
        return memory;
    }
}
