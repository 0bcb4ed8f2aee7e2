/*
 * Maps capture ids to video forms and hands them frames, marking the recorded source Ok when a
 * frame has data and NoSignal when it is empty. Frames for unknown ids are dropped silently, while
 * GetRenderTarget throws for them.
 */
using System;
using System.Collections.Generic;
using DorvaFen.Core.Classes.Video;
using DorvaFen.Core.Forms;
using DorvaFen.Core.Interfaces;

namespace DorvaFen.Core.Classes.Inspection.Rendering
{
  public class InspectionTargetsRenderer
  {
    private readonly IDictionary<int, IRenderTarget> _renderTargets;

    public InspectionTargetsRenderer()
    {
      _renderTargets = new Dictionary<int, IRenderTarget>();
    }

    protected void AddRenderTarget(int id, DorvaFenVideoForm form)
    {
      // Dictionary.Add throws if the id is already registered.
      _renderTargets.Add(id, form);
    }

    protected void RenderFrame(int id, FrameDescription fd)
    {
      if (!_renderTargets.ContainsKey(id))
      {
        return;
      }

      var renderTarget = _renderTargets[id];
      renderTarget.SetVideoSourceStatus(VideoSourceType.Record, fd.FrameLength > 0 ? VideoSourceStatus.Ok : VideoSourceStatus.NoSignal);
      renderTarget.SetNewFrame(id, VideoSourceType.Record, fd);
    }

    public IRenderTarget GetRenderTarget(int id)
    {
      if (!_renderTargets.ContainsKey(id))
      {
        throw new Exception($"Can't find render target with that ID:{id}");
      }

      return _renderTargets[id];
    }
  }
}
