/*
 * Event signatures for the ITransmit interfaces. EventDistributor wraps a receiver's IReceive
 * method in a delegate of the matching type, so that method's parameters must equal the
 * delegate's.
 */
using System.Collections.Generic;

namespace EvviRex.Interfaces.Events;

public delegate void ObjectChanged(ObjectChangeLevel level, object obj, object sender, string changeDescription);
public delegate void SceneryChanged(SceneryChangeLevel level, object scenery);
public delegate void LoadPreviewState(bool loading);
public delegate void AnimationState(bool running, double time);
public delegate void RendererStateChanged();
public delegate void HighlightSceneGraphNode(List<object> nodes);
public delegate void HighlightMaterial(List<object> materials, List<object> secondaryMaterials);
public delegate void ProgressMessage(double progress, string activity);
public delegate void ImportObject(string filename);
public delegate void ExportScenery(ExporterParametersScenery parameters);
public delegate void PlacementChanged(object placement, object sender);
