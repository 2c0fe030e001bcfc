/*
 * Event contracts between components. Each ITransmitX exposes one event, and its IReceiveX partner
 * exposes one method with that delegate's parameters. A link exists only when the names match
 * after the prefixes, so renaming either side silently cuts it.
 */
using System.Collections.Generic;

namespace EvviRex.Interfaces.Events;

// EventDistributor joins each ITransmitX event to the method of IReceiveX.

public interface ITransmitObjectChanged { event ObjectChanged ObjectChanged; }
/// <summary>
/// The parameters must match the ObjectChanged delegate, because a delegate of that type is created
/// around this method.
/// </summary>
public interface IReceiveObjectChanged { void OnObjectChanged(ObjectChangeLevel level, object obj, object sender, string changeDescription); }

public interface ITransmitSceneryChanged { event SceneryChanged SceneryChanged; }
public interface IReceiveSceneryChanged { void OnSceneryChanged(SceneryChangeLevel level, object scenery); }

public interface ITransmitLoadPreviewState { event LoadPreviewState LoadPreviewStateChanged; }
public interface IReceiveLoadPreviewState { void OnLoadPreviewState(bool loading); }

public interface ITransmitAnimationState { event AnimationState AnimationStateChanged; }
public interface IReceiveAnimationState { void OnAnimationStateChanged(bool running, double time); }

/// <summary>
/// Has no IReceive partner here, so Connect finds no receive interface for it and links nothing.
/// </summary>
public interface ITransmitRendererStateChanged { event RendererStateChanged RendererStateChanged; }

public interface ITransmitHighlightSceneGraphNode { event HighlightSceneGraphNode HighlightSceneGraphNodeChanged; }

public interface ITransmitHighlightMaterial { event HighlightMaterial HighlightMaterialChanged; }

public interface ITransmitProgressMessage { event ProgressMessage ProgressMessage; }
public interface IReceiveProgressMessage { void OnProgressMessage(double progress, string activity); }

public interface ITransmitImportObject { event ImportObject ImportObject; }
public interface IReceiveImportObject { void OnImportObject(string filename); }

public interface ITransmitExportScenery { event ExportScenery ExportScenery; }
public interface IReceiveExportScenery { void OnExportScenery(ExporterParametersScenery parameters); }

public interface ITransmitPlacementChanged { event PlacementChanged PlacementChanged; }
public interface IReceivePlacementChanged { void OnPlacementChanged(object placement, object sender); }

/// <summary>
/// This and the next two receive interfaces have no ITransmit partner here, so Connect never links
/// them. LogMessage calls OnEventLogMessages directly instead.
/// </summary>
public interface IReceiveRepresentation { void OnRepresentationChanged(int representation); }

public interface IReceiveSelectedNodeChanged { void OnSelectedNodeChanged(int nodeIndex); }

public interface IReceiveEventLogMessages { void OnEventLogMessages(List<EventLogMessage> logMessages); }
