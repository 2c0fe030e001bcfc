namespace EvviRex.Interfaces.Events;

/// <summary>Asks the views to show the given level of detail.</summary>
public delegate void DisplayLOD(int lod);

public interface ITransmitDisplayLOD { event DisplayLOD DisplayLODChanged; }
