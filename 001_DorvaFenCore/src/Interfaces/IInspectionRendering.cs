using System;
using System.Drawing;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Video;
using DorvaFen.Core.Forms.Components;

namespace DorvaFen.Core.Interfaces
{
    /// <summary>
    /// Asks for a frame to be shown in the window of camera <paramref name="id"/>.
    /// </summary>
    public delegate void RenderRequestionEventHandler(int id, FrameDescription frame);

    public delegate void ErrorOccurredEventHandler(string description, Exception exception);

    public delegate void BottomImageUpdatedEventHandler(Image image, BottomImagePosition position);

    /// <summary>
    /// Model that reads an inspection and asks for its frames to be shown.
    /// </summary>
    public interface IInspectionRenderingModel
    {
        event RenderRequestionEventHandler RenderRequested;

        void OnAppInitializeArgsUpdated(AppInitializeArgs args);
    }

    /// <summary>
    /// Controller that owns the inspection windows.
    /// </summary>
    public interface IInspectionRenderingController
    {
    }
}
