using System;
using System.IO;

namespace EvviRex.ModelConverterX.Tests;

/// <summary>Tests that work in a temporary folder of their own, deleted after each test.</summary>
public abstract class TempFolder : IDisposable
{
    protected readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    public virtual void Dispose() => Directory.Delete(_folder, true);
}
