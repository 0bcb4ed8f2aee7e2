/*
 * A WinForms panel that shows channel state, the current user and entries to settings windows, and
 * turns each click into a request event for its host. ProcessInitArgs enables or hides controls by
 * user role, license and system type. OnModelSettingsUpdated and OnChannelStateUpdated refresh the
 * display and may be called from any thread, since both re-post themselves to the UI thread. Every
 * button click and the autostart checkbox's CheckedChanged go to OnButtonClick, which raises the
 * matching event; the scenario editor and window-layout changes ask for confirmation first. The
 * save-layout button's Tag holds a bool saying whether a layout is saved, and the model update,
 * save and reset paths all read and write it.
 */
using DorvaFen.Core.Classes.Auth;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Hasp;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Remote;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DorvaFen.Core.Forms.Components
{
    public class AppSettingsPanel : UserControl
    {
        private IContainer components;

        /// <summary>
        /// Its CheckedChanged is wired to OnButtonClick, so any change of Checked raises
        /// AutoStartValueChanged unless the handler is detached first.
        /// </summary>
        private CheckBox useAutostartCheckbox;

        private Button scenarioManagerButton;

        private Button referenceSettingsButton;

        private Button remoteSettingsButton;

        private Button recordSettingsButton;

        private Button closePanelButton;

        private Button firstSystemServiceModeButton;

        private Button clearHistoryButton;

        private Button secondSystemServiceModeButton;

        private Button setDefaultWindowsPositionButton;

        /// <summary>
        /// Tag holds a boxed bool, true when a window layout is saved. The (bool) casts elsewhere
        /// need it to be set before any click or model update.
        /// </summary>
        private Button saveWindowsPositionButton;

        private Label usernameLabel;

        private Label accessLevelLabel;

        private Button changeUserButton;

        private Label label7;

        private Button protocolSettingsButton;

        private TableLayoutPanel mainPanel;

        private Button viewProtocolButton;

        private GroupBox systemStateGroupBox;

        /// <summary>
        /// Its BackColor is replaced with the channel status colour, so the whole state block shows
        /// the current status.
        /// </summary>
        private TableLayoutPanel statePanel;

        private Label channelStatusLabel;

        private Label hardwareStatusLabel;

        private Label label8;

        private Label label9;

        private Label label10;

        private Label activityLabel;

        private Label label11;

        private Label availableModesLabel;

        /// <summary>
        /// Shown and hidden together with vehicleNumberControlSettingsButton.
        /// </summary>
        private Label label12;

        private Button vehicleNumberControlSettingsButton;

        /// <summary>
        /// The argument is the channel id of the button pressed, either Constants.FIRST_SYSTEM_ID
        /// or Constants.SECOND_SYSTEM_ID.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на показ окна сервисной системы")]
        public event EventHandler<int> SystemServiceRequested;

        /// <summary>
        /// Carries the checkbox state after the user's change; it is not raised for changes made by
        /// OnModelSettingsUpdated.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при запросе на изменение значения AutoStart-а программы при запуске")]
        public event EventHandler<bool> AutoStartValueChanged;

        /// <summary>
        /// Carries true to save the current layout, false to remove the saved one; raised only
        /// after the user confirms.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на сохранение положения окон")]
        public event EventHandler<bool> SaveWindowsPositionRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на установление позиций по умолчанию всех окон")]
        public event EventHandler SetWindowsDefaultPositionRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на показ окна редактирования сценариев")]
        public event EventHandler ScenariosEditRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на показ окна управления УРМ-ом")]
        public event EventHandler RemoteConnectionEditReqested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на показ окна настроек протоколирования")]
        public event EventHandler ProtocolSettingsEditRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на показ окна просмотра протокола")]
        public event EventHandler ProtocolViewRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на показ окна параметров записи")]
        public event EventHandler RecordSettingsEditRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на показ окна очистки истории")]
        public event EventHandler ClearHistoryRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на смену пользователя")]
        public event EventHandler UserChangeRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на показ окна настроек сравнения с эталоном")]
        public event EventHandler ImageCompareSettingsRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на скрытие панели")]
        public event EventHandler ClosePanelRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Запрос на показ окна настроек контроля номеров ТС")]
        public event EventHandler VehicleNumberControlSettingsRequested;

        /// <summary>
        /// Handlers fill the supplied dictionary, keyed by channel id, with captions for the
        /// service buttons before the event call returns.
        /// </summary>
        public event EventHandler<Dictionary<int, string>> SystemDescriptionRequested;

        public AppSettingsPanel()
        {
            this.InitializeComponent();
            // No saved window layout until the model says otherwise.
            this.saveWindowsPositionButton.Tag = false;
        }

        /// <summary>
        /// The ten controls in the assignments below need the Admin or Installer role; the rest are
        /// not changed here. For example, an Installer with the AllowNN capability off gets every
        /// one of those except referenceSettingsButton.
        /// </summary>
        public void ProcessInitArgs(AppInitializeArgs args)
        {
            this.usernameLabel.Text = args.Username;
            this.accessLevelLabel.Text = Enum.GetName(typeof(Roles), args.IdentityRole);
            bool flag = args.IdentityRole == Roles.Admin || args.IdentityRole == Roles.Installer;
            this.useAutostartCheckbox.Enabled = flag;
            this.scenarioManagerButton.Enabled = flag;
            this.recordSettingsButton.Enabled = flag;
            this.remoteSettingsButton.Enabled = flag;
            this.referenceSettingsButton.Enabled = (flag && LicenseManager.Instance.LicenseInfo.Capabilities.AllowNN);
            this.clearHistoryButton.Enabled = flag;
            this.setDefaultWindowsPositionButton.Enabled = flag;
            this.saveWindowsPositionButton.Enabled = flag;
            this.protocolSettingsButton.Enabled = flag;
            // The number-control row appears only for a local system with TargetVehicleType.Auto,
            // and even then its button needs the elevated role; a remote system hides it for every
            // role.
            bool numberControlOffered = !args.IsSystemRemote && args.VehicleType == Core.Classes.Settings.TargetVehicleType.Auto;
            this.label12.Visible = (this.vehicleNumberControlSettingsButton.Visible = numberControlOffered);
            this.vehicleNumberControlSettingsButton.Enabled = (numberControlOffered && flag);
        }

        /// <summary>
        /// A null field in args leaves the current value in place. ExistingChannels being null
        /// leaves both service buttons as they are.
        /// </summary>
        public void OnModelSettingsUpdated(object sender, ModelSettingsUpdatedEventArgs args)
        {
            // Called off the UI thread, the method posts itself to the UI thread and returns at
            // once.
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new MethodInvoker(delegate
                {
                    this.OnModelSettingsUpdated(sender, args);
                }));
                return;
            }
            bool autoStart = args.AutoStartValue ?? this.useAutostartCheckbox.Checked;
            // The handler is detached while Checked is set so that a model update is not sent back
            // out as a user change.
            this.useAutostartCheckbox.CheckedChanged -= OnButtonClick;
            this.useAutostartCheckbox.Checked = autoStart;
            this.useAutostartCheckbox.CheckedChanged += OnButtonClick;
            bool isWindowsFixed = args.IsWindowsFixed ?? ((bool)this.saveWindowsPositionButton.Tag);
            this.saveWindowsPositionButton.Text = (isWindowsFixed ? "Очистить сохраненное положение окон" : "Сохранить положение окон");
            this.saveWindowsPositionButton.Tag = isWindowsFixed;
            if (args.ExistingChannels != null)
            {
                // A caption replaces a button's text only when a handler supplied its key;
                // otherwise the last text, first the designer's, stays.
                Dictionary<int, string> captions = new Dictionary<int, string>();
                this.SystemDescriptionRequested?.Invoke(this, captions);
                // A service button is enabled only when its channel id is among the existing
                // channels.
                this.firstSystemServiceModeButton.Enabled = args.ExistingChannels.Contains(Constants.FIRST_SYSTEM_ID);
                if (captions.ContainsKey(Constants.FIRST_SYSTEM_ID))
                {
                    this.firstSystemServiceModeButton.Text = captions[Constants.FIRST_SYSTEM_ID];
                }
                this.secondSystemServiceModeButton.Enabled = args.ExistingChannels.Contains(Constants.SECOND_SYSTEM_ID);
                if (captions.ContainsKey(Constants.SECOND_SYSTEM_ID))
                {
                    this.secondSystemServiceModeButton.Text = captions[Constants.SECOND_SYSTEM_ID];
                }
            }
        }

        /// <summary>
        /// Returns the size of mainPanel, whose group boxes auto-size, so a host can fit the panel
        /// to its content.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return this.mainPanel.GetPreferredSize(proposedSize);
        }

        /// <summary>
        /// Posts itself to the UI thread when needed, then copies the colour and four texts from
        /// stateDesc into the state block.
        /// </summary>
        public void OnChannelStateUpdated(ChannelStateEvaluation stateDesc)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new MethodInvoker(delegate
                {
                    this.OnChannelStateUpdated(stateDesc);
                }));
                return;
            }
            this.statePanel.BackColor = stateDesc.ChannelStatusColor;
            this.channelStatusLabel.Text = stateDesc.ChannelStatusDescription;
            this.hardwareStatusLabel.Text = stateDesc.MalfunctionDescription;
            this.activityLabel.Text = stateDesc.ActivityDescription;
            this.availableModesLabel.Text = stateDesc.AvailableModesDescription;
        }

        /// <summary>
        /// Dispatches by comparing sender with each control; a sender matching no branch does
        /// nothing.
        /// </summary>
        private void OnButtonClick(object sender, EventArgs e)
        {
            if (sender == this.changeUserButton)
            {
                this.UserChangeRequested?.Invoke(this, EventArgs.Empty);
            }
            else if (sender == this.useAutostartCheckbox)
            {
                this.AutoStartValueChanged?.Invoke(this, this.useAutostartCheckbox.Checked);
            }
            else if (sender == this.firstSystemServiceModeButton)
            {
                this.SystemServiceRequested?.Invoke(this, Constants.FIRST_SYSTEM_ID);
            }
            else if (sender == this.secondSystemServiceModeButton)
            {
                this.SystemServiceRequested?.Invoke(this, Constants.SECOND_SYSTEM_ID);
            }
            else if (sender == this.clearHistoryButton)
            {
                this.ClearHistoryRequested?.Invoke(this, EventArgs.Empty);
            }
            else if (sender == this.recordSettingsButton)
            {
                this.RecordSettingsEditRequested?.Invoke(this, EventArgs.Empty);
            }
            else if (sender == this.protocolSettingsButton)
            {
                this.ProtocolSettingsEditRequested?.Invoke(this, EventArgs.Empty);
            }
            else if (sender == this.viewProtocolButton)
            {
                this.ProtocolViewRequested?.Invoke(this, EventArgs.Empty);
            }
            else if (sender == this.scenarioManagerButton)
            {
                // The request is raised only on Yes; No leaves everything unchanged.
                if (MessageBox.Show(this, "Вызов данного окна приведет к остановке выполняемых сценариев!\nПродолжить?", "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    this.ScenariosEditRequested?.Invoke(this, EventArgs.Empty);
                }
            }
            else if (sender == this.remoteSettingsButton)
            {
                this.RemoteConnectionEditReqested?.Invoke(this, EventArgs.Empty);
            }
            else if (sender == this.setDefaultWindowsPositionButton)
            {
                // Clears the saved flag first, so afterwards the save button offers saving again,
                // then raises the reset request without asking.
                if ((bool)this.saveWindowsPositionButton.Tag)
                {
                    this.saveWindowsPositionButton.Tag = false;
                    this.saveWindowsPositionButton.Text = "Сохранить положение окон";
                }
                this.SetWindowsDefaultPositionRequested?.Invoke(this, EventArgs.Empty);
            }
            else if (sender == this.saveWindowsPositionButton)
            {
                // saveRequested is the requested new state: true means save now, false means delete
                // the saved layout. The message text matches that choice.
                bool saveRequested = !(bool)this.saveWindowsPositionButton.Tag;
                string question = saveRequested ? "Положение окон ПО будет запомнено, и восстановлено при следующем запуске.\nВы уверены что хотите сохранить это положение окон?" : "Последнее сохраненное положение окон ПО будет удалено. Положения окон будут сохраняться в момент закрытие ПО.\nВы уверены что хотите удалить сохраненное положение окон?";
                // On No neither the Tag, the text nor the event changes, so the button keeps
                // offering the same action.
                if (MessageBox.Show(this, question, "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    this.saveWindowsPositionButton.Text = (saveRequested ? "Очистить сохраненное положение окон" : "Сохранить положение окон");
                    this.saveWindowsPositionButton.Tag = saveRequested;
                    this.SaveWindowsPositionRequested?.Invoke(this, saveRequested);
                }
            }
            else if (sender == this.referenceSettingsButton)
            {
                this.ImageCompareSettingsRequested?.Invoke(this, EventArgs.Empty);
            }
            else if (sender == this.closePanelButton)
            {
                this.ClosePanelRequested?.Invoke(this, EventArgs.Empty);
            }
            else if (sender == this.vehicleNumberControlSettingsButton)
            {
                this.VehicleNumberControlSettingsRequested?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base class dispose
        /// the panel and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a one-column mainPanel with six rows, top to bottom: system state, settings,
        /// maintenance, window layout, user info and the close button in a fixed 20-pixel row.
        /// Settings uses seven rows: the autostart checkbox across both columns, then label and
        /// button pairs. Layout is suspended on every container while controls are added and
        /// resumed at the end. Every button's Click and the checkbox's CheckedChanged are wired to
        /// OnButtonClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.referenceSettingsButton = new System.Windows.Forms.Button();
            this.remoteSettingsButton = new System.Windows.Forms.Button();
            this.recordSettingsButton = new System.Windows.Forms.Button();
            this.useAutostartCheckbox = new System.Windows.Forms.CheckBox();
            this.scenarioManagerButton = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.protocolSettingsButton = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.changeUserButton = new System.Windows.Forms.Button();
            this.accessLevelLabel = new System.Windows.Forms.Label();
            this.usernameLabel = new System.Windows.Forms.Label();
            this.saveWindowsPositionButton = new System.Windows.Forms.Button();
            this.setDefaultWindowsPositionButton = new System.Windows.Forms.Button();
            this.viewProtocolButton = new System.Windows.Forms.Button();
            this.clearHistoryButton = new System.Windows.Forms.Button();
            this.secondSystemServiceModeButton = new System.Windows.Forms.Button();
            this.firstSystemServiceModeButton = new System.Windows.Forms.Button();
            this.closePanelButton = new System.Windows.Forms.Button();
            this.mainPanel = new System.Windows.Forms.TableLayoutPanel();
            this.systemStateGroupBox = new System.Windows.Forms.GroupBox();
            this.statePanel = new System.Windows.Forms.TableLayoutPanel();
            this.channelStatusLabel = new System.Windows.Forms.Label();
            this.hardwareStatusLabel = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.activityLabel = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.availableModesLabel = new System.Windows.Forms.Label();
            this.vehicleNumberControlSettingsButton = new System.Windows.Forms.Button();
            System.Windows.Forms.GroupBox settingsGroupBox = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel settingsPanel = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox usersGroupBox = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel usersPanel = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox viewGroupBox = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel viewPanel = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.GroupBox maintenanceGroupBox = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel maintenancePanel = new System.Windows.Forms.TableLayoutPanel();
            settingsGroupBox.SuspendLayout();
            settingsPanel.SuspendLayout();
            usersGroupBox.SuspendLayout();
            usersPanel.SuspendLayout();
            viewGroupBox.SuspendLayout();
            viewPanel.SuspendLayout();
            maintenanceGroupBox.SuspendLayout();
            maintenancePanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.systemStateGroupBox.SuspendLayout();
            this.statePanel.SuspendLayout();
            base.SuspendLayout();
            settingsGroupBox.AutoSize = true;
            settingsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            settingsGroupBox.Controls.Add(settingsPanel);
            settingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            settingsGroupBox.Location = new System.Drawing.Point(3, 124);
            settingsGroupBox.Name = "settingsGroupBox";
            settingsGroupBox.Size = new System.Drawing.Size(375, 223);
            settingsGroupBox.TabIndex = 0;
            settingsGroupBox.TabStop = false;
            settingsGroupBox.Text = "Параметры системы";
            settingsPanel.AutoSize = true;
            settingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            settingsPanel.ColumnCount = 2;
            settingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
            settingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
            settingsPanel.Controls.Add(this.referenceSettingsButton, 1, 4);
            settingsPanel.Controls.Add(this.remoteSettingsButton, 1, 3);
            settingsPanel.Controls.Add(this.recordSettingsButton, 1, 2);
            settingsPanel.Controls.Add(label4, 0, 4);
            settingsPanel.Controls.Add(label3, 0, 3);
            settingsPanel.Controls.Add(label2, 0, 2);
            settingsPanel.Controls.Add(this.useAutostartCheckbox, 0, 0);
            settingsPanel.Controls.Add(label1, 0, 1);
            settingsPanel.Controls.Add(this.scenarioManagerButton, 1, 1);
            settingsPanel.Controls.Add(this.label7, 0, 5);
            settingsPanel.Controls.Add(this.protocolSettingsButton, 1, 5);
            settingsPanel.Controls.Add(this.label12, 0, 6);
            settingsPanel.Controls.Add(this.vehicleNumberControlSettingsButton, 1, 6);
            settingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            settingsPanel.Location = new System.Drawing.Point(3, 16);
            settingsPanel.Name = "tableLayoutPanel1";
            settingsPanel.RowCount = 7;
            settingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            settingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            settingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            settingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            settingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            settingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            settingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            settingsPanel.Size = new System.Drawing.Size(369, 204);
            settingsPanel.TabIndex = 0;
            this.referenceSettingsButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.referenceSettingsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.referenceSettingsButton.Location = new System.Drawing.Point(272, 118);
            this.referenceSettingsButton.Name = "referenceSettingsButton";
            this.referenceSettingsButton.Size = new System.Drawing.Size(94, 24);
            this.referenceSettingsButton.TabIndex = 8;
            this.referenceSettingsButton.Text = "Изменить";
            this.referenceSettingsButton.UseVisualStyleBackColor = true;
            this.referenceSettingsButton.Click += new System.EventHandler(OnButtonClick);
            this.remoteSettingsButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.remoteSettingsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.remoteSettingsButton.Location = new System.Drawing.Point(272, 88);
            this.remoteSettingsButton.Name = "remoteSettingsButton";
            this.remoteSettingsButton.Size = new System.Drawing.Size(94, 24);
            this.remoteSettingsButton.TabIndex = 7;
            this.remoteSettingsButton.Text = "Изменить";
            this.remoteSettingsButton.UseVisualStyleBackColor = true;
            this.remoteSettingsButton.Click += new System.EventHandler(OnButtonClick);
            this.recordSettingsButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recordSettingsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.recordSettingsButton.Location = new System.Drawing.Point(272, 58);
            this.recordSettingsButton.Name = "recordSettingsButton";
            this.recordSettingsButton.Size = new System.Drawing.Size(94, 24);
            this.recordSettingsButton.TabIndex = 6;
            this.recordSettingsButton.Text = "Изменить";
            this.recordSettingsButton.UseVisualStyleBackColor = true;
            this.recordSettingsButton.Click += new System.EventHandler(OnButtonClick);
            label4.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(3, 123);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(263, 13);
            label4.TabIndex = 4;
            label4.Text = "Параметры сравнения с эталоном";
            label3.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 93);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(263, 13);
            label3.TabIndex = 3;
            label3.Text = "Параметры подключения УРМ";
            label2.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 63);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(263, 13);
            label2.TabIndex = 2;
            label2.Text = "Параметры записи";
            this.useAutostartCheckbox.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.useAutostartCheckbox.AutoSize = true;
            settingsPanel.SetColumnSpan(this.useAutostartCheckbox, 2);
            this.useAutostartCheckbox.Location = new System.Drawing.Point(3, 5);
            this.useAutostartCheckbox.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.useAutostartCheckbox.Name = "useAutostartCheckbox";
            this.useAutostartCheckbox.Size = new System.Drawing.Size(363, 17);
            this.useAutostartCheckbox.TabIndex = 0;
            this.useAutostartCheckbox.Text = "Запускать при старте Windows";
            this.useAutostartCheckbox.UseVisualStyleBackColor = true;
            this.useAutostartCheckbox.CheckedChanged += new System.EventHandler(OnButtonClick);
            label1.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 33);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(263, 13);
            label1.TabIndex = 1;
            label1.Text = "Менеджер сценариев";
            this.scenarioManagerButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scenarioManagerButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.scenarioManagerButton.Location = new System.Drawing.Point(272, 28);
            this.scenarioManagerButton.Name = "scenarioManagerButton";
            this.scenarioManagerButton.Size = new System.Drawing.Size(94, 24);
            this.scenarioManagerButton.TabIndex = 5;
            this.scenarioManagerButton.Text = "Открыть";
            this.scenarioManagerButton.UseVisualStyleBackColor = true;
            this.scenarioManagerButton.Click += new System.EventHandler(OnButtonClick);
            this.label7.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 153);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(263, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Параметры протоколирования";
            this.protocolSettingsButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.protocolSettingsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.protocolSettingsButton.Location = new System.Drawing.Point(272, 148);
            this.protocolSettingsButton.Name = "protocolSettingsButton";
            this.protocolSettingsButton.Size = new System.Drawing.Size(94, 24);
            this.protocolSettingsButton.TabIndex = 15;
            this.protocolSettingsButton.Text = "Изменить";
            this.protocolSettingsButton.UseVisualStyleBackColor = true;
            this.protocolSettingsButton.Click += new System.EventHandler(OnButtonClick);
            this.label12.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(3, 183);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(163, 13);
            this.label12.TabIndex = 17;
            this.label12.Text = "Параметры контроля номеров";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            usersGroupBox.AutoSize = true;
            usersGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainPanel.SetColumnSpan(usersGroupBox, 2);
            usersGroupBox.Controls.Add(usersPanel);
            usersGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            usersGroupBox.Location = new System.Drawing.Point(3, 591);
            usersGroupBox.Name = "usersGroupBox";
            usersGroupBox.Size = new System.Drawing.Size(375, 97);
            usersGroupBox.TabIndex = 13;
            usersGroupBox.TabStop = false;
            usersGroupBox.Text = "Информация о пользователе";
            usersPanel.AutoSize = true;
            usersPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            usersPanel.ColumnCount = 2;
            usersPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
            usersPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
            usersPanel.Controls.Add(this.changeUserButton, 0, 2);
            usersPanel.Controls.Add(this.accessLevelLabel, 1, 1);
            usersPanel.Controls.Add(this.usernameLabel, 1, 0);
            usersPanel.Controls.Add(label6, 0, 1);
            usersPanel.Controls.Add(label5, 0, 0);
            usersPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            usersPanel.Location = new System.Drawing.Point(3, 16);
            usersPanel.Name = "tableLayoutPanel4";
            usersPanel.RowCount = 3;
            usersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            usersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            usersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            usersPanel.Size = new System.Drawing.Size(369, 78);
            usersPanel.TabIndex = 0;
            usersPanel.SetColumnSpan(this.changeUserButton, 2);
            this.changeUserButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.changeUserButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.changeUserButton.Location = new System.Drawing.Point(3, 46);
            this.changeUserButton.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.changeUserButton.Name = "changeUserButton";
            this.changeUserButton.Size = new System.Drawing.Size(363, 29);
            this.changeUserButton.TabIndex = 10;
            this.changeUserButton.Text = "Сменить пользователя";
            this.changeUserButton.UseVisualStyleBackColor = true;
            this.changeUserButton.Click += new System.EventHandler(OnButtonClick);
            this.accessLevelLabel.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.accessLevelLabel.AutoSize = true;
            this.accessLevelLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.accessLevelLabel.Location = new System.Drawing.Point(187, 22);
            this.accessLevelLabel.Margin = new System.Windows.Forms.Padding(3);
            this.accessLevelLabel.Name = "accessLevelLabel";
            this.accessLevelLabel.Size = new System.Drawing.Size(179, 13);
            this.accessLevelLabel.TabIndex = 5;
            this.accessLevelLabel.Text = "access level";
            this.accessLevelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.usernameLabel.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.usernameLabel.AutoSize = true;
            this.usernameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.usernameLabel.Location = new System.Drawing.Point(187, 3);
            this.usernameLabel.Margin = new System.Windows.Forms.Padding(3);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new System.Drawing.Size(179, 13);
            this.usernameLabel.TabIndex = 4;
            this.usernameLabel.Text = "username";
            this.usernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label6.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            label6.Location = new System.Drawing.Point(3, 22);
            label6.Margin = new System.Windows.Forms.Padding(3);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(178, 13);
            label6.TabIndex = 3;
            label6.Text = "Уровень доступа:";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label5.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            label5.Location = new System.Drawing.Point(3, 3);
            label5.Margin = new System.Windows.Forms.Padding(3);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(178, 13);
            label5.TabIndex = 2;
            label5.Text = "Имя пользователя:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            viewGroupBox.AutoSize = true;
            viewGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainPanel.SetColumnSpan(viewGroupBox, 2);
            viewGroupBox.Controls.Add(viewPanel);
            viewGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            viewGroupBox.Location = new System.Drawing.Point(3, 491);
            viewGroupBox.Name = "viewGroupBox";
            viewGroupBox.Size = new System.Drawing.Size(375, 94);
            viewGroupBox.TabIndex = 11;
            viewGroupBox.TabStop = false;
            viewGroupBox.Text = "Управление окнами приложения";
            viewPanel.AutoSize = true;
            viewPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            viewPanel.ColumnCount = 2;
            viewPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
            viewPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
            viewPanel.Controls.Add(this.saveWindowsPositionButton, 0, 1);
            viewPanel.Controls.Add(this.setDefaultWindowsPositionButton, 0, 0);
            viewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            viewPanel.Location = new System.Drawing.Point(3, 16);
            viewPanel.Name = "tableLayoutPanel3";
            viewPanel.RowCount = 2;
            viewPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            viewPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            viewPanel.Size = new System.Drawing.Size(369, 75);
            viewPanel.TabIndex = 0;
            viewPanel.SetColumnSpan(this.saveWindowsPositionButton, 2);
            this.saveWindowsPositionButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.saveWindowsPositionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveWindowsPositionButton.Location = new System.Drawing.Point(3, 40);
            this.saveWindowsPositionButton.Name = "saveWindowsPositionButton";
            this.saveWindowsPositionButton.Size = new System.Drawing.Size(363, 32);
            this.saveWindowsPositionButton.TabIndex = 10;
            this.saveWindowsPositionButton.Text = "Сохранить положение окон";
            this.saveWindowsPositionButton.UseVisualStyleBackColor = true;
            this.saveWindowsPositionButton.Click += new System.EventHandler(OnButtonClick);
            viewPanel.SetColumnSpan(this.setDefaultWindowsPositionButton, 2);
            this.setDefaultWindowsPositionButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.setDefaultWindowsPositionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.setDefaultWindowsPositionButton.Location = new System.Drawing.Point(3, 3);
            this.setDefaultWindowsPositionButton.Name = "setDefaultWindowsPositionButton";
            this.setDefaultWindowsPositionButton.Size = new System.Drawing.Size(363, 31);
            this.setDefaultWindowsPositionButton.TabIndex = 9;
            this.setDefaultWindowsPositionButton.Text = "Выставить окна по умолчанию";
            this.setDefaultWindowsPositionButton.UseVisualStyleBackColor = true;
            this.setDefaultWindowsPositionButton.Click += new System.EventHandler(OnButtonClick);
            maintenanceGroupBox.AutoSize = true;
            maintenanceGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainPanel.SetColumnSpan(maintenanceGroupBox, 2);
            maintenanceGroupBox.Controls.Add(maintenancePanel);
            maintenanceGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            maintenanceGroupBox.Location = new System.Drawing.Point(3, 353);
            maintenanceGroupBox.Name = "maintenanceGroupBox";
            maintenanceGroupBox.Size = new System.Drawing.Size(375, 132);
            maintenanceGroupBox.TabIndex = 10;
            maintenanceGroupBox.TabStop = false;
            maintenanceGroupBox.Text = "Обслуживание системы";
            maintenancePanel.AutoSize = true;
            maintenancePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            maintenancePanel.ColumnCount = 2;
            maintenancePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
            maintenancePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
            maintenancePanel.Controls.Add(this.viewProtocolButton, 0, 2);
            maintenancePanel.Controls.Add(this.clearHistoryButton, 0, 1);
            maintenancePanel.Controls.Add(this.secondSystemServiceModeButton, 1, 0);
            maintenancePanel.Controls.Add(this.firstSystemServiceModeButton, 0, 0);
            maintenancePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            maintenancePanel.Location = new System.Drawing.Point(3, 16);
            maintenancePanel.Name = "tableLayoutPanel2";
            maintenancePanel.RowCount = 3;
            maintenancePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            maintenancePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            maintenancePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            maintenancePanel.Size = new System.Drawing.Size(369, 113);
            maintenancePanel.TabIndex = 0;
            maintenancePanel.SetColumnSpan(this.viewProtocolButton, 2);
            this.viewProtocolButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewProtocolButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.viewProtocolButton.Location = new System.Drawing.Point(3, 78);
            this.viewProtocolButton.Name = "viewProtocolButton";
            this.viewProtocolButton.Size = new System.Drawing.Size(363, 32);
            this.viewProtocolButton.TabIndex = 9;
            this.viewProtocolButton.Text = "Просмотр протокола";
            this.viewProtocolButton.UseVisualStyleBackColor = true;
            this.viewProtocolButton.Click += new System.EventHandler(OnButtonClick);
            maintenancePanel.SetColumnSpan(this.clearHistoryButton, 2);
            this.clearHistoryButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clearHistoryButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.clearHistoryButton.Location = new System.Drawing.Point(3, 40);
            this.clearHistoryButton.Name = "clearHistoryButton";
            this.clearHistoryButton.Size = new System.Drawing.Size(363, 32);
            this.clearHistoryButton.TabIndex = 8;
            this.clearHistoryButton.Text = "Удаление данных досмотров";
            this.clearHistoryButton.UseVisualStyleBackColor = true;
            this.clearHistoryButton.Click += new System.EventHandler(OnButtonClick);
            this.secondSystemServiceModeButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.secondSystemServiceModeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.secondSystemServiceModeButton.Location = new System.Drawing.Point(187, 3);
            this.secondSystemServiceModeButton.Name = "secondSystemServiceModeButton";
            this.secondSystemServiceModeButton.Size = new System.Drawing.Size(179, 31);
            this.secondSystemServiceModeButton.TabIndex = 7;
            this.secondSystemServiceModeButton.Text = "КПП 2";
            this.secondSystemServiceModeButton.UseVisualStyleBackColor = true;
            this.secondSystemServiceModeButton.Click += new System.EventHandler(OnButtonClick);
            this.firstSystemServiceModeButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.firstSystemServiceModeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.firstSystemServiceModeButton.Location = new System.Drawing.Point(3, 3);
            this.firstSystemServiceModeButton.Name = "firstSystemServiceModeButton";
            this.firstSystemServiceModeButton.Size = new System.Drawing.Size(178, 31);
            this.firstSystemServiceModeButton.TabIndex = 6;
            this.firstSystemServiceModeButton.Text = "КПП 1";
            this.firstSystemServiceModeButton.UseVisualStyleBackColor = true;
            this.firstSystemServiceModeButton.Click += new System.EventHandler(OnButtonClick);
            this.closePanelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.mainPanel.SetColumnSpan(this.closePanelButton, 2);
            this.closePanelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.closePanelButton.Location = new System.Drawing.Point(3, 737);
            this.closePanelButton.Name = "closePanelButton";
            this.closePanelButton.Size = new System.Drawing.Size(375, 27);
            this.closePanelButton.TabIndex = 9;
            this.closePanelButton.Text = "Закрыть";
            this.closePanelButton.UseVisualStyleBackColor = true;
            this.closePanelButton.Click += new System.EventHandler(OnButtonClick);
            this.mainPanel.ColumnCount = 1;
            this.mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.mainPanel.Controls.Add(this.systemStateGroupBox, 0, 0);
            this.mainPanel.Controls.Add(settingsGroupBox, 0, 1);
            this.mainPanel.Controls.Add(maintenanceGroupBox, 0, 2);
            this.mainPanel.Controls.Add(viewGroupBox, 0, 3);
            this.mainPanel.Controls.Add(usersGroupBox, 0, 4);
            this.mainPanel.Controls.Add(this.closePanelButton, 0, 5);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.RowCount = 6;
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
            this.mainPanel.Size = new System.Drawing.Size(381, 767);
            this.mainPanel.TabIndex = 17;
            this.systemStateGroupBox.AutoSize = true;
            this.systemStateGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.mainPanel.SetColumnSpan(this.systemStateGroupBox, 3);
            this.systemStateGroupBox.Controls.Add(this.statePanel);
            this.systemStateGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.systemStateGroupBox.Location = new System.Drawing.Point(3, 3);
            this.systemStateGroupBox.Name = "systemStateGroupBox";
            this.systemStateGroupBox.Size = new System.Drawing.Size(375, 115);
            this.systemStateGroupBox.TabIndex = 14;
            this.systemStateGroupBox.TabStop = false;
            this.systemStateGroupBox.Text = "Состояние системы:";
            this.statePanel.AutoSize = true;
            this.statePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.statePanel.BackColor = System.Drawing.Color.Green;
            this.statePanel.ColumnCount = 2;
            this.statePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.statePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.statePanel.Controls.Add(this.channelStatusLabel, 1, 0);
            this.statePanel.Controls.Add(this.hardwareStatusLabel, 1, 1);
            this.statePanel.Controls.Add(this.label8, 0, 0);
            this.statePanel.Controls.Add(this.label9, 0, 1);
            this.statePanel.Controls.Add(this.label10, 0, 3);
            this.statePanel.Controls.Add(this.activityLabel, 1, 3);
            this.statePanel.Controls.Add(this.label11, 0, 2);
            this.statePanel.Controls.Add(this.availableModesLabel, 1, 2);
            this.statePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statePanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.statePanel.Location = new System.Drawing.Point(3, 16);
            this.statePanel.Name = "statePanel";
            this.statePanel.RowCount = 4;
            this.statePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.statePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.statePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.statePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.statePanel.Size = new System.Drawing.Size(369, 96);
            this.statePanel.TabIndex = 0;
            this.channelStatusLabel.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.channelStatusLabel.AutoEllipsis = true;
            this.channelStatusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.channelStatusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.channelStatusLabel.Location = new System.Drawing.Point(145, 3);
            this.channelStatusLabel.Margin = new System.Windows.Forms.Padding(3);
            this.channelStatusLabel.Name = "channelStatusLabel";
            this.channelStatusLabel.Size = new System.Drawing.Size(221, 18);
            this.channelStatusLabel.TabIndex = 1;
            this.channelStatusLabel.Text = "Оптимальное";
            this.channelStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.hardwareStatusLabel.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.hardwareStatusLabel.AutoEllipsis = true;
            this.hardwareStatusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.hardwareStatusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.hardwareStatusLabel.Location = new System.Drawing.Point(145, 27);
            this.hardwareStatusLabel.Margin = new System.Windows.Forms.Padding(3);
            this.hardwareStatusLabel.Name = "hardwareStatusLabel";
            this.hardwareStatusLabel.Size = new System.Drawing.Size(221, 18);
            this.hardwareStatusLabel.TabIndex = 2;
            this.hardwareStatusLabel.Text = "Неисправности не обнаружены";
            this.hardwareStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label8.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.label8.AutoEllipsis = true;
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.label8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label8.Location = new System.Drawing.Point(3, 4);
            this.label8.Margin = new System.Windows.Forms.Padding(3);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(136, 16);
            this.label8.TabIndex = 3;
            this.label8.Text = "Общее состояние:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label9.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.label9.AutoEllipsis = true;
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.label9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label9.Location = new System.Drawing.Point(3, 28);
            this.label9.Margin = new System.Windows.Forms.Padding(3);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(136, 16);
            this.label9.TabIndex = 4;
            this.label9.Text = "Оборудование:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label10.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.label10.AutoEllipsis = true;
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.label10.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label10.Location = new System.Drawing.Point(3, 76);
            this.label10.Margin = new System.Windows.Forms.Padding(3);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(136, 16);
            this.label10.TabIndex = 5;
            this.label10.Text = "Текущая операция:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.activityLabel.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.activityLabel.AutoEllipsis = true;
            this.activityLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.activityLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.activityLabel.Location = new System.Drawing.Point(145, 75);
            this.activityLabel.Margin = new System.Windows.Forms.Padding(3);
            this.activityLabel.Name = "activityLabel";
            this.activityLabel.Size = new System.Drawing.Size(221, 18);
            this.activityLabel.TabIndex = 6;
            this.activityLabel.Text = "Готов к работе";
            this.activityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label11.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.label11.AutoEllipsis = true;
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.label11.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label11.Location = new System.Drawing.Point(3, 52);
            this.label11.Margin = new System.Windows.Forms.Padding(3);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(136, 16);
            this.label11.TabIndex = 7;
            this.label11.Text = "Доступные режимы:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.availableModesLabel.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.availableModesLabel.AutoEllipsis = true;
            this.availableModesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.availableModesLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.availableModesLabel.Location = new System.Drawing.Point(145, 51);
            this.availableModesLabel.Margin = new System.Windows.Forms.Padding(3);
            this.availableModesLabel.Name = "availableModesLabel";
            this.availableModesLabel.Size = new System.Drawing.Size(221, 18);
            this.availableModesLabel.TabIndex = 8;
            this.availableModesLabel.Text = "Автоматический, ручной";
            this.availableModesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vehicleNumberControlSettingsButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vehicleNumberControlSettingsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.vehicleNumberControlSettingsButton.Location = new System.Drawing.Point(272, 178);
            this.vehicleNumberControlSettingsButton.Name = "vehicleNumberControlSettingsButton";
            this.vehicleNumberControlSettingsButton.Size = new System.Drawing.Size(94, 23);
            this.vehicleNumberControlSettingsButton.TabIndex = 18;
            this.vehicleNumberControlSettingsButton.Text = "Изменить";
            this.vehicleNumberControlSettingsButton.UseVisualStyleBackColor = true;
            this.vehicleNumberControlSettingsButton.Click += new System.EventHandler(OnButtonClick);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this.mainPanel);
            base.Name = "AppSettingsPanel";
            base.Size = new System.Drawing.Size(381, 767);
            settingsGroupBox.ResumeLayout(false);
            settingsGroupBox.PerformLayout();
            settingsPanel.ResumeLayout(false);
            settingsPanel.PerformLayout();
            usersGroupBox.ResumeLayout(false);
            usersGroupBox.PerformLayout();
            usersPanel.ResumeLayout(false);
            usersPanel.PerformLayout();
            viewGroupBox.ResumeLayout(false);
            viewGroupBox.PerformLayout();
            viewPanel.ResumeLayout(false);
            maintenanceGroupBox.ResumeLayout(false);
            maintenanceGroupBox.PerformLayout();
            maintenancePanel.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.systemStateGroupBox.ResumeLayout(false);
            this.systemStateGroupBox.PerformLayout();
            this.statePanel.ResumeLayout(false);
            this.statePanel.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
