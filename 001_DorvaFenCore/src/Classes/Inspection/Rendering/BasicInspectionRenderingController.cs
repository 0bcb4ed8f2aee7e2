/*
 * Base for a per-system controller that owns the floating windows of an inspection view. It builds
 * the rendering model by reflection, has the subclass create the main windows, adds one video form
 * per camera, and routes the model's render requests to those forms through
 * InspectionTargetsRenderer. InitializeModel must run before SetConfiguration, which throws
 * otherwise. Each window's string Tag serves both as its key in the layout settings and as the id
 * used when toggling visibility, so every window added to _windows needs one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Forms;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Utilities;

namespace DorvaFen.Core.Classes.Inspection.Rendering
{
  public abstract class BasicInspectionRenderingController<TModel> : InspectionTargetsRenderer, IInspectionRenderingController where TModel : class, IInspectionRenderingModel
  {
    protected static readonly ILogger Logger = new NLogLogger(typeof(IInspectionRenderingController).ToString());

    protected TModel Model;
    protected readonly ICollection<AnchoredForm> _windows;
    /// <summary>
    /// Stays -1 until SetConfiguration sets it; layout settings are read and written under this id.
    /// </summary>
    public int SystemId { get; private set; }

    public void SaveCurrentFormsSettings()
    {
      foreach (var window in _windows)
      {
        SoftwareSettingsManager.UpdateFormLayoutSettings(SystemId, (string)window.Tag, window);
      }
    }

    /// <summary>
    /// Looks up each window's layout by system id and tag and applies it to that window.
    /// </summary>
    public void UpdateFormsSettings(WindowLayoutSettings settings)
    {
      foreach (var window in _windows)
      {
        var form = settings.Get(SystemId, (string)window.Tag);
        window.UpdateWindowSettings(form);
      }
    }

    public void SetOwner(System.Windows.Forms.Form owner)
    {
      foreach (var window in _windows)
      {
        window.Owner = owner;
      }
    }

    public void ClearVideoForms()
    {
      foreach (var window in _windows)
      {
        if (window is DorvaFenVideoForm videoForm)
        {
          videoForm.Clear();
        }
      }
    }

    /// <summary>
    /// Only Live display priority lets video forms take new live frames; otherwise they switch to
    /// the recorded source. The live source is selected only while an inspection is in progress, so
    /// with Live priority and no inspection the active source is left as it was.
    /// </summary>
    public void ChangeNewLifeFramePermittionStatus(ModelStateChangedEventArgs args)
    {
      var permit = args.DisplayPriority == DisplayPriority.Live;

      foreach (var window in _windows)
      {
        if (window is DorvaFenVideoForm videoForm)
        {
          videoForm.ChangeNewLifeFramePermittionStatus(permit);

          if (!permit)
          {
            videoForm.SetActiveVideoSource(VideoSourceType.Record);
          }
          else if (args.InspectionInProgress)
          {
            videoForm.SetActiveVideoSource(VideoSourceType.Live);
          }
        }
      }
    }

    /// <summary>
    /// Showing skips windows whose ShouldShown is false, so windows the user hid stay hidden;
    /// hiding leaves ShouldShown untouched, so a later show restores the same set.
    /// </summary>
    public bool ShowWindows
    {
      set
      {
        foreach (var x in _windows)
        {
          if (value)
          {
            if (x.ShouldShown == false)
            {
              continue;
            }

            x.Show();
            x.ReSnap();
          }
          else
          {
            x.Hide();
          }
        }
      }
    }

    /// <summary>
    /// Toggles visibility and keeps ShouldShown equal to Visible so ShowWindows respects the
    /// choice; unknown ids are ignored.
    /// </summary>
    public void ChangeWindowsVisibility(string windowsId)
    {
      switch (windowsId)
      {
        case "DeviceList":
        case "HistoryPanel":
        case "BottomImage":
          {
            // Only the first window with this tag is toggled; if none exists nothing happens.
            var window = _windows.FirstOrDefault(f => f.Tag is string s && s == windowsId);
            if (window != null)
            {
              window.Visible = !window.Visible;
              window.ShouldShown = window.Visible;
            }

            break;
          }

        case "AllWindows":
          foreach (var window in _windows)
          {
            window.Visible = true;
            window.ShouldShown = true;
          }

          break;

        case "InspectionView":
          // Each video window and the bottom image window is inverted on its own, so a mix of
          // shown and hidden windows stays mixed, just swapped.
          foreach (var videoWindow in _windows.Where(f => f.Tag is string s && (s.StartsWith("Video_") || s == "BottomImage")))
          {
            videoWindow.Visible = !videoWindow.Visible;
            videoWindow.ShouldShown = videoWindow.Visible;
          }

          break;

        default:
          break;
      }
    }

    protected BasicInspectionRenderingController()
    {
      this.SystemId = -1;
      _windows = new List<AnchoredForm>();
    }

    /// <summary>
    /// Creates the model through a public constructor found for the runtime types of modelParams,
    /// so each parameter must be non-null for GetType to work. Throws if the type is not an
    /// IInspectionRenderingModel, no constructor is found, or the result is not a TModel.
    /// </summary>
    public void InitializeModel(System.Type modelType, params object[] modelParams)
    {
      if (!typeof(IInspectionRenderingModel).IsAssignableFrom(modelType))
      {
        throw new System.Exception("Model type must implement IInspectionRenderingModel");
      }

      var paramTypes = modelParams.Select(p => p.GetType()).ToArray();
      var constructorInfo = modelType.GetConstructor(paramTypes);

      if (constructorInfo == null)
      {
        throw new System.Exception(string.Format("Model must define constructor for params: {0}", paramTypes.Select(p => p.Name).Aggregate((p1, p2) => p1 + ";" + p2)));
      }

      Model = constructorInfo.Invoke(modelParams) as TModel;
      if (Model == null)
      {
        throw new System.Exception("Model is not initialized!");
      }

      // The model's render requests go to RenderFrame, which delivers only to ids added through
      // AddRenderTarget in SetConfiguration.
      Model.RenderRequested += RenderFrame;
      OnModelInitialized(Model);
    }

    protected abstract void OnModelInitialized(TModel model);

    /// <summary>
    /// Stores the system id, lets the subclass build the main windows, then creates one video form
    /// per camera, each placed using the layout saved under "Video_" plus the camera id.
    /// </summary>
    public void SetConfiguration(int systemId, RenderGuiInitializeArgs args)
    {
      if (Model == null)
      {
        throw new System.Exception("Model is not initialized!");
      }

      this.SystemId = systemId;
      var windowsSettings = SoftwareSettingsManager.Layout;
      CreateMainWindows(systemId, args, windowsSettings);

      //creating video forms
      foreach (var item in args.ExistingHardware.Where(x => x.Type == ObjectType.Camera))
      {
        var panelId = $"Video_{item.Id}";
        var formSettings = windowsSettings.Get(systemId, panelId);
        var videoForm = InspectionControlFactory.CreateVideoForm(item, formSettings);

        // The camera id becomes the render-target key; the dictionary throws on a duplicate id, so
        // calling this again with the same cameras fails.
        AddRenderTarget(item.Id, videoForm);
        _windows.Add(videoForm);
        videoForm.FormClosing += OnFormClosing;
      }
    }

    public abstract void CreateMainWindows(int systemId, RenderGuiInitializeArgs args, WindowLayoutSettings windowsSettings);

    public void UpdateConfiguration(AppInitializeArgs args)
    {
      Model.OnAppInitializeArgsUpdated(args);
    }

    /// <summary>
    /// If the subclass returns no panel for the id, no window is created or tracked.
    /// </summary>
    protected void GenerateForm(int systemId, string panelId, WindowLayoutSettings windowsSettings, RenderGuiInitializeArgs args)
    {
      var panel = InitializePanel(panelId, args);
      if (panel != null)
      {
        //it's a rule - please check method binding in OnFormClosing method
        var window = InspectionControlFactory.CreateForm(windowsSettings.Get(systemId, panelId), panel);
        _windows.Add(window);
        window.FormClosing += OnFormClosing;
      }
    }

    protected abstract System.Windows.Forms.UserControl InitializePanel(string panelId, RenderGuiInitializeArgs args);

    /// <summary>
    /// A user close is cancelled so the window survives and can be shown again; other close reasons
    /// go ahead. The layout is saved either way.
    /// </summary>
    private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      if (!(sender is AnchoredForm form))
      {
        return;
      }

      e.Cancel = e.CloseReason == System.Windows.Forms.CloseReason.UserClosing;

      //always keep forms settings in memory in the most recent state
      SoftwareSettingsManager.UpdateFormLayoutSettings(SystemId, (string)form.Tag, form);
    }

    /// <summary>
    /// Resets every video form to the recorded source with a NoSignal status.
    /// </summary>
    protected virtual void SetVideoWindowsSource()
    {
      foreach (var window in _windows)
      {
        if (window is DorvaFenVideoForm videoWindow)
        {
          videoWindow.SetActiveVideoSource(VideoSourceType.Record);
          videoWindow.SetVideoSourceStatus(VideoSourceType.Record, VideoSourceStatus.NoSignal);
        }
      }
    }
  }
}
