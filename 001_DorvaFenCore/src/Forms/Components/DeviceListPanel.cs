/*
 * User control that shows hardware grouped by type in a tree, with a scan toggle button and a
 * live/archive display choice, and passes user actions to its host as events. Construction builds
 * the tree from the init args, then colours devices by their initialization results, and in remote
 * mode hides the button and the choice. The inspection state property drives the button: a start
 * or stop request raises InspectionStateChangeRequested and leaves the button disabled until
 * OnModelStateChanged reports the scan running or finished. A right click on a device node opens a
 * menu whose properties item raises a request event, shows a parameter dialog and then raises an
 * update event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorvaFen.Core.Attributes;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Utilities;

namespace DorvaFen.Core.Forms.Components {
  public partial class DeviceListPanel : UserControl {
    #region Events
    [Browsable(true), Category("Action"), Description(@"Возникает, когда появляется запрос на обновление настроек устройства")]
    public event EventHandler<DeviceParametersUpdateRequestedEventArgs> DeviceParametersUpdateRequested;
    [Browsable(true), Category("Action"), Description(@"Возникает, когда изменяется значение приоритета вывода")]
    public event EventHandler<DisplayPriority> DisplayPriorityChanged;
    [Browsable(true), Category("Action"), Description("Возникает, при изменении выбранного состояния инспектирования (нажатие на кнопку \"Остановить сканирование\" или \"Сканированить вручную\")")]
    public event EventHandler<InspectionStateChangeRequestedEventArgs> InspectionStateChangeRequested;
    [Browsable(true), Category("Action"), Description(@"Возникает, когда обновляются настройки устройства")]
    public event EventHandler<DeviceParametersUpdatedEventArgs> DeviceParametersUpdated;
    #endregion Events

    /// <summary>
    /// Shared by all instances; in this class it only traces inspection state changes.
    /// </summary>
    protected static ILogger Logger = new NLogLogger(typeof(DeviceListPanel).ToString());

    /// <summary>
    /// Setting an equal value does nothing. Request values are never stored: the button is
    /// disabled, the request event is raised, and the stored state keeps its old value until
    /// OnModelStateChanged sets InProgress or Finished. Any other value, NotSet included, throws.
    /// </summary>
    public InspectionState CurrentInspectionState {
      get { return this._currentInspectionState; }
      set {
        if (this._currentInspectionState == value)
          return;
        var changingStateArgs = new InspectionStateChangeRequestedEventArgs {
          RequestedState= value,
          RequestFulfilled = false
        };
        switch (value) {
          case InspectionState.StartRequested:
          case InspectionState.StopRequested:
            // Empty text leaves the caption as it is, so only the enabled state changes.
            this.UpdateToggleInspectionButton(string.Empty, false);
            InspectionStateChangeRequested?.Invoke(this, changingStateArgs);
            // A fulfilled request keeps the button disabled until the model reports the new state;
            // an unanswered one re-enables it so the user can click again.
            if (!changingStateArgs.RequestFulfilled)
              this.UpdateToggleInspectionButton(string.Empty, true);
            return;
          case InspectionState.InProgress:
            this.UpdateToggleInspectionButton(@"Остановить сканирование", true);
            break;
          case InspectionState.Finished:
            this.UpdateToggleInspectionButton(@"Сканировать вручную", true);
            break;
          default:
            throw new ArgumentOutOfRangeException(nameof(value), value, null);
        }
        this._currentInspectionState = value;
      }
    }

    /// <summary>
    /// Starts as NotSet, which OnButtonClick treats like Finished, so the first click asks for a
    /// start.
    /// </summary>
    private InspectionState _currentInspectionState = InspectionState.NotSet;

    /// <summary>
    /// InitializeComponent has to run first so the tree and buttons exist before the args fill
    /// them.
    /// </summary>
    public DeviceListPanel(RenderGuiInitializeArgs args) {
      InitializeComponent();
      this.ProcessInitializeArgs(args);
    }

    /// <summary>
    /// Each part of args is optional and a null part skips its step. The tree must be built before
    /// results are applied, because results are matched against nodes already present.
    /// GenerateHardwareTree appends nodes without clearing the existing ones.
    /// </summary>
    public void ProcessInitializeArgs(RenderGuiInitializeArgs args) {
      if (args.ExistingHardware != null)
          GenerateHardwareTree(args.ExistingHardware);
      if (args.InitializationResults != null)
        UpdateHardwareTree(args.InitializationResults);

      if (args.AppInitializeArgs != null) {
        // The device menu is enabled only for roles ranked above Operator on a non-remote system.
        hardwareContextMenu.Enabled = args.AppInitializeArgs.IdentityRole > Classes.Auth.Roles.Operator && !args.AppInitializeArgs.IsSystemRemote;
        toggleInspectionButton.Visible = !args.AppInitializeArgs.IsSystemRemote;
        viewPriorityGroupBox.Visible = !args.AppInitializeArgs.IsSystemRemote;
        // The tree then spans all three rows and takes the space of the hidden button and group
        // box.
        if (args.AppInitializeArgs.IsSystemRemote)
          mainPanel.SetRowSpan(hardwareGroupBox, 3);
      }
    }

    /// <summary>
    /// Maps the model's flag to InProgress or Finished, which sets the button caption; an unchanged
    /// state does nothing.
    /// </summary>
    public virtual void OnModelStateChanged(object sender, ModelStateChangedEventArgs args) {
      Logger.Trace($"CurrentInspectionState:{CurrentInspectionState}");
      this.CurrentInspectionState = args.InspectionInProgress ? InspectionState.InProgress : InspectionState.Finished;
      Logger.Trace($"NewChangedInspectionState:{CurrentInspectionState}");
  }

    /// <summary>
    /// Callable from any thread; off the UI thread it queues itself with BeginInvoke and returns at
    /// once, so the change takes effect later. The two tree methods below follow the same pattern.
    /// </summary>
    protected virtual void UpdateToggleInspectionButton(string text, bool enabledState) {
        if (InvokeRequired) {
            BeginInvoke(new MethodInvoker(() => {
                this.UpdateToggleInspectionButton(text, enabledState);
            }));
            return;
      }
      if(!string.IsNullOrEmpty(text))
        this.toggleInspectionButton.Text = text;
      this.toggleInspectionButton.Enabled = enabledState;
    }

    protected virtual void GenerateHardwareTree(IEnumerable<HardwareDescriptor> hardware) {
        if (InvokeRequired) {
            BeginInvoke(new MethodInvoker(() => {
                this.GenerateHardwareTree(hardware);
            }));
            return;
      }
      // Groups are ordered by type and devices within a group by Id. Each type node gets a
      // localized title and is tagged with its type. Each device node is keyed by its Id text and
      // tagged with its descriptor, which UpdateHardwareTree and the context menu rely on.
      var grouppedHardware = from hw in hardware
                             orderby hw.Type
                             group hw by hw.Type;
      foreach (var grouppedHardwareItem in grouppedHardware) {
        var typeNode =
            hardwareTreeView.Nodes.Add(ConfigurationManager.GetLocaleInformation(grouppedHardwareItem.Key).Value);
        typeNode.Tag = grouppedHardwareItem.Key;
        foreach (var hardwareDescriptor in grouppedHardwareItem.OrderBy(x => x.Id)) {
          var hw = typeNode.Nodes.Add(hardwareDescriptor.Id.ToString(), hardwareDescriptor.ToShortString());
          hw.Tag = hardwareDescriptor;
        }
      }
      this.hardwareTreeView.ExpandAll();
    }

    protected virtual void UpdateHardwareTree(ICollection<InspectionDeviceInitializationResult> initResults) {
        if (InvokeRequired) {
            BeginInvoke(new MethodInvoker(() => {
                this.UpdateHardwareTree(initResults);
            }));
            return;
      }
      foreach (var deviceResult in initResults) {
        TreeNode deviceNode = null;
        // Ищем ноду с заполнением результатов 
        foreach (TreeNode node in hardwareTreeView.Nodes) {
          foreach (TreeNode hwNode in node.Nodes) {
            if (hwNode.Tag.Equals(deviceResult.Descriptor)) {
              deviceNode = hwNode;
              break;
            }
          }
          if (deviceNode != null)
            break;
        }
        // Results for devices that have no node in the tree are ignored.
        if (deviceNode == null)
          continue;
        // Success shows the short description in green; failure shows the extended description in
        // red.
        if (deviceResult.InitializationSuccessfull) {
          deviceNode.ForeColor = Color.Green;
          deviceNode.Text = deviceResult.Descriptor.ToShortString() + @" - ОК";
        }
        else {
          deviceNode.ForeColor = Color.Red;
          deviceNode.Text = deviceResult.Descriptor.ToExtendedString() + @" - устройство недоступно";
        }
      }
    }

    /// <summary>
    /// Reports the inner layout's preferred size, so a host that sizes this control follows its
    /// rows rather than the designer size.
    /// </summary>
    public override Size GetPreferredSize(Size proposedSize) {
      return this.mainPanel.GetPreferredSize(proposedSize);
    }

    #region Event Handlers

    /// <summary>
    /// NotSet or Finished requests a start and InProgress requests a stop; any other state is
    /// ignored.
    /// </summary>
    private void OnButtonClick(object sender, EventArgs e) {
      if (sender == this.toggleInspectionButton) {
        switch (this.CurrentInspectionState) {
          case InspectionState.NotSet:
          case InspectionState.Finished:
            this.CurrentInspectionState = InspectionState.StartRequested;
            break;
          case InspectionState.InProgress:
            this.CurrentInspectionState = InspectionState.StopRequested;
            break;
        }
      }
    }

    private void OnCheckedChanged(object sender, EventArgs e) {
      // Only the live button is wired, and its Checked flag flips on every switch between the two,
      // so each switch raises the event once.
      var displayPriority = this.priorityToLiveRadioButton.Checked ? DisplayPriority.Live : DisplayPriority.Archieve;
      DisplayPriorityChanged?.Invoke(this, displayPriority);
    }

    /// <summary>
    /// The menu's Tag holds the node stored by OnNodeMouseClick. A request handler may cancel the
    /// request, which shows an error box, and may supply Device. A panel with no editable
    /// parameters shows a notice instead of a dialog.
    /// </summary>
    private async void OnMenuItemClick(object sender, EventArgs e) {
      if (sender == this.propertiesMenuItem) {
        var currentNode = hardwareContextMenu.Tag as TreeNode;
        var desc = currentNode?.Tag as HardwareDescriptor;

        if (desc != null) {
          var requestArgs = new DeviceParametersUpdateRequestedEventArgs {
            Descriptor = desc
          };
          DeviceParametersUpdateRequested?.Invoke(this, requestArgs);
          if (!requestArgs.Canceled) {
            // Builds controls for the runtime-visible parameters only; zero controls means there
            // is nothing to edit.
            var parametersControl = new HardwareParametersPanel(desc.Guid, desc.Parameters, ParameterVisibility.Runtime) {
              Dock = DockStyle.Fill,
              AutoSize = true,
              AutoSizeMode = AutoSizeMode.GrowAndShrink,
            };
            if (parametersControl.Controls.Count > 0) {
                Protocol.AddToProtocol($"Окно \"{desc.ToShortString()}\" открыто", Protocol.TypeOfInfo.OperatorActionInfo);
                var form = InspectionControlFactory.CreateForm(parametersControl, $"{desc.ToShortString()}");
                var result = form.ShowDialog(this);
                Protocol.AddToProtocol($"Окно \"{desc.ToShortString()}\" закрыто", Protocol.TypeOfInfo.OperatorActionInfo);
                // Device is set by a DeviceParametersUpdateRequested handler; without one there
                // is nothing to update. Parameters are re-read however the dialog closed.
                if (requestArgs.Device != null)
                  await requestArgs.Device.UpdateParameters();
                // Raised after any close of the dialog, including when no Device was supplied.
                DeviceParametersUpdated?.Invoke(this, new DeviceParametersUpdatedEventArgs { UpdatedDevice = desc });
            }
            else {
              MessageBox.Show(this, @"Отсутствуют настраиваемые свойства!", @"Сообщение");
            }
          }
          else {
            MessageBox.Show(this, @"Настройка параметров устройств недопустима!", @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
      }
    }

    private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
      if (sender == this.hardwareTreeView) {
        if (e.Button == MouseButtons.Right) {
          // Only device nodes, which are tagged with a descriptor, open the menu, and only when
          // ProcessInitializeArgs enabled it; type nodes carry their type instead.
          if (!(e.Node.Tag is HardwareDescriptor) || !this.hardwareContextMenu.Enabled)
            return;
          var p = this.hardwareTreeView.PointToScreen(e.Location);
          this.hardwareTreeView.SelectedNode = e.Node;
          // Stores the clicked node for OnMenuItemClick, which reads it back from here.
          this.hardwareContextMenu.Tag = e.Node;
          this.hardwareContextMenu.Show(p);
        }
      }
    }

    private void OnDrawNode(object sender, DrawTreeNodeEventArgs e) {
      if (sender == this.hardwareTreeView) {
        // Leaves every node to the tree's default rendering.
        e.DrawDefault = true;
      }
    }

    private void OnAfterSelect(object sender, TreeViewEventArgs e) {
      if (sender == this.hardwareTreeView) {
        // Drops the selection right after it is made.
        this.hardwareTreeView.SelectedNode = null;
      }
    }

    #endregion Event Handlers
  }
}
