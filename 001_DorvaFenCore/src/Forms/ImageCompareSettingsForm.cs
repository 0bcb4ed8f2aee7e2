/*
 * A settings dialog that edits an ImageCompareSettings object: the folder for reference images,
 * auto-compare, the chosen image analyzer with its parameters, and the actions to take after each
 * comparison. The constructor only stores the settings. The Shown event then copies them into the
 * controls and fills the analyzer list. Choosing an analyzer writes its GUID, and a new parameters
 * object when needed, straight into _settings, then rebuilds the parameters panel. GetSettings
 * assembles a fresh settings object from the controls, but takes the analyzer fields from
 * _settings.
 */
using System;
 using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Attributes;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Interfaces.ImageAnalyzers;

namespace DorvaFen.Core.Forms
{
    /// <summary>
    /// Форма параметров работы с эталонами
    /// </summary>
    public class ImageCompareSettingsForm : Form
    {
        /// <summary>
        /// Each read builds a new object. Every post-compare action is WAIT_FOR_USER only when its
        /// pause radio button is checked, and CONTINUE in every other case. Analyzer GUIDs and
        /// parameters are copied from _settings, which the form updates in place, and not read from
        /// the combo box.
        /// </summary>
        public ImageCompareSettings GetSettings
        {
            get
            {
                return new ImageCompareSettings
                {
                    ReferenceImgsDir = referenceImagePathTextBox.Text,
                    UseAutoCompareWithReference = useAutoCompareWithReferenceCheckBox.Checked,
                    PostCompareSettings = new PostCompareSettings
                    {
                        SoundOnDiffNotification = soundOnDiffCheckBox.Checked,
                        ActionOnNoDiff = pauseOnSafeRB.Checked ? PostCompareAction.WAIT_FOR_USER : PostCompareAction.CONTINUE,
                        ActionOnDiff = pauseOnDiffRB.Checked ? PostCompareAction.WAIT_FOR_USER : PostCompareAction.CONTINUE,
                        SaveComparisonResult = saveDiffToFileCheckBox.Checked,
                        ActionOnFirstEncounter = pauseOnFirstEncounterRB.Checked ? PostCompareAction.WAIT_FOR_USER : PostCompareAction.CONTINUE,
                        HighlightOnFirstEncounter = useFirstEncounterHighlightCheckBox.Checked,
                        SoundOnFirstEncounterNotification = soundOnFirstEncounterCheckBox.Checked,
                        SoundOnDiffNotificationFilename = soundOnDiffFilenameField.Text,
                        SoundOnFirstEncounterNotificationFilename = soundOnFirstEncounterFilenameField.Text,
                        MaxComparisonQueueLength = (int) maxComparisonQueueLengthSpinner.Value
                        
                    },
                    AnalyzerSettings = new ImageAnalyzerSettings
                    {
                        AnalyzerGuid = _settings.AnalyzerSettings.AnalyzerGuid,
                        AnalyzerParametersGuid = _settings.AnalyzerSettings.AnalyzerParametersGuid,
                        AnalyzerParameters = _settings.AnalyzerSettings.AnalyzerParameters,
                        LearnMode = useLearnModeCheckBox.Checked
                    }
                };
            }
        }

        /// <summary>
        /// The object passed to the constructor. Its AnalyzerSettings is mutated in place by
        /// analyzer selection and by reset-to-defaults.
        /// </summary>
        private ImageCompareSettings _settings;
        /// <summary>
        /// Panel currently hosted in imageAnalyzerParametersGroupBox. It is replaced on every
        /// analyzer change and on each defaults request.
        /// </summary>
        private ParametersPanel<IImageAnalyzerParameters> _parametersPanel;

        private System.ComponentModel.IContainer components;
        private Button browseReferenceImagePathButton;
        private TextBox referenceImagePathTextBox;
        private CheckBox useAutoCompareWithReferenceCheckBox;
        private TabControl tabControl1;
        private TabPage comparatorSettingsPage;
        private TableLayoutPanel imageAnalyzerParametersTableLayoutPanel;
        private Label label1;
        private ComboBox imageAnalyzerComboBox;
        private TabPage postCompareActionsPage;
        private TableLayoutPanel tableLayoutPanel3;
        private GroupBox suspZoneGroupBox;
        private TableLayoutPanel tableLayoutPanel5;
        /// <summary>
        /// Read-only text box with an embedded button. Its text changes only through the file
        /// dialog in BrowseButton_Click or through OnShow.
        /// </summary>
        private ButtonTextBox soundOnDiffFilenameField;
        private CheckBox soundOnDiffCheckBox;
        private CheckBox saveDiffToFileCheckBox;
        private RadioButton pauseOnDiffRB;
        private RadioButton nextOnDiffRB;
        private GroupBox noSuspZoneGroupBox;
        private TableLayoutPanel tableLayoutPanel4;
        private RadioButton nextOnSafeRB;
        private RadioButton pauseOnSafeRB;
        private GroupBox firstRunGroupBox;
        private TableLayoutPanel tableLayoutPanel6;
        private ButtonTextBox soundOnFirstEncounterFilenameField;
        private CheckBox soundOnFirstEncounterCheckBox;
        private RadioButton nextOnFirstEncounterRB;
        private RadioButton pauseOnFirstEncounterRB;
        private CheckBox useFirstEncounterHighlightCheckBox;
        private GroupBox imageAnalyzerParametersGroupBox;
        private CheckBox useLearnModeCheckBox;
        private Panel panel1;
        /// <summary>
        /// Range is 0 to 1000 as set in InitializeComponent. GetSettings truncates the decimal
        /// Value to int.
        /// </summary>
        private NumericUpDown maxComparisonQueueLengthSpinner;
        private Label label2;

        /// <summary>
        /// Конструктор
        /// </summary>
        public ImageCompareSettingsForm(ImageCompareSettings settings)
        {
            // Controls must exist before anything touches them. They are filled from _settings
            // later, in OnShow, and not here.
            InitializeComponent();
            _settings = settings;
        }

        #region Инициализация параметров

        /// <summary>
        /// Заполнение списка анализаторов
        /// </summary>
        private void FillAnalyzersComboBox()
        {
            // Keys are analyzer GUIDs and values are display names. The combo box shows the name,
            // and SelectedValue yields the GUID string that OnSelectedValueChanged casts to
            // string.
            var analyzers = ConfigurationManager.ImageAnalyzersInfo.ToDictionary(x =>x.Key, x => x.Value.ImageAnalyzerName);
            // Detached so that setting DataSource below does not trigger a panel rebuild during
            // binding.
            imageAnalyzerComboBox.SelectedValueChanged -= OnSelectedValueChanged;
            var analyzerSource = new BindingSource(analyzers, null);
            imageAnalyzerComboBox.DisplayMember = "Value";
            imageAnalyzerComboBox.ValueMember = "Key";
            imageAnalyzerComboBox.DataSource = analyzerSource;

            // Deferred with BeginInvoke so it runs after the current message, once binding has
            // made its initial selection. It then restores the saved GUID, builds the panel once
            // by an explicit call, and only then re-attaches the handler. If the saved GUID is
            // empty, whatever item binding selected becomes the analyzer.
            this.BeginInvoke((MethodInvoker) (() =>
            {
                if (!string.IsNullOrEmpty( _settings.AnalyzerSettings.AnalyzerGuid))
                {
                    imageAnalyzerComboBox.SelectedValue = _settings.AnalyzerSettings.AnalyzerGuid;
                }
                // Explicit call, because the handler was detached, so the panel for the restored
                // selection is still built.
                OnSelectedValueChanged(imageAnalyzerComboBox, null);
                imageAnalyzerComboBox.SelectedValueChanged += OnSelectedValueChanged;
            }));

        }

        /// <summary>
        /// Удаление панели параметров анализатора
        /// </summary>
        private void RemoveParametersPanel()
        {
            // Removes only a panel that is actually in the group box. On the first selection no
            // panel has been added yet and nothing happens.
            if (imageAnalyzerParametersGroupBox.Controls.Contains(_parametersPanel))
            {
                // Unsubscribe before removal and disposal so the dropped panel no longer calls
                // back into this form.
                _parametersPanel.SetDefaultParametersRequested -= OnSetDefaultParametersRequested;
                imageAnalyzerParametersGroupBox.Controls.Remove(_parametersPanel);
                _parametersPanel.Dispose();
                
            }
        }

        /// <summary>
        /// Добавление панели параметров анализатора
        /// </summary>
        private void AddParametersPanel()
        {
            // Built over the parameters object held in _settings, which GetSettings returns by
            // reference. The panel must therefore be rebuilt whenever that object is replaced or
            // reset.
            _parametersPanel = new ParametersPanel<IImageAnalyzerParameters>(_settings.AnalyzerSettings.AnalyzerParameters, ParameterVisibility.Runtime)
            {
                Dock = DockStyle.Fill,
                AutoSize = true
            };
            _parametersPanel.SetDefaultParametersRequested += OnSetDefaultParametersRequested;
            imageAnalyzerParametersGroupBox.Controls.Add(_parametersPanel);
        }

        /// <summary>
        /// Обработчик, вызываемый при показе формы
        /// </summary>
        private void OnShow(object sender, EventArgs e)
        {
            // Runs first, but its selection and panel logic is queued and executes after the rest
            // of this method.
            FillAnalyzersComboBox();
            useAutoCompareWithReferenceCheckBox.Checked = _settings.UseAutoCompareWithReference;
            useLearnModeCheckBox.Checked = _settings.AnalyzerSettings.LearnMode;
            referenceImagePathTextBox.Text = _settings.ReferenceImgsDir;
            var postCompare = _settings.PostCompareSettings;
            // Each radio pair is set from a single enum value. A value that is neither
            // WAIT_FOR_USER nor CONTINUE leaves both buttons of the pair unchecked.
            pauseOnFirstEncounterRB.Checked = postCompare.ActionOnFirstEncounter == PostCompareAction.WAIT_FOR_USER;
            nextOnFirstEncounterRB.Checked = postCompare.ActionOnFirstEncounter == PostCompareAction.CONTINUE;
            pauseOnSafeRB.Checked = postCompare.ActionOnNoDiff == PostCompareAction.WAIT_FOR_USER;
            nextOnSafeRB.Checked = postCompare.ActionOnNoDiff == PostCompareAction.CONTINUE;
            pauseOnDiffRB.Checked = postCompare.ActionOnDiff == PostCompareAction.WAIT_FOR_USER;
            nextOnDiffRB.Checked = postCompare.ActionOnDiff == PostCompareAction.CONTINUE;
            useFirstEncounterHighlightCheckBox.Checked = postCompare.HighlightOnFirstEncounter;
            soundOnFirstEncounterCheckBox.Checked = postCompare.SoundOnFirstEncounterNotification;
            soundOnFirstEncounterFilenameField.Text = postCompare.SoundOnFirstEncounterNotificationFilename;
            soundOnDiffCheckBox.Checked = postCompare.SoundOnDiffNotification;
            soundOnDiffFilenameField.Text = postCompare.SoundOnDiffNotificationFilename;
            saveDiffToFileCheckBox.Checked = postCompare.SaveComparisonResult;
            // Values outside the spinner range 0 to 1000 make the NumericUpDown.Value setter throw
            // ArgumentOutOfRangeException.
            maxComparisonQueueLengthSpinner.Value = postCompare.MaxComparisonQueueLength;
           
        }
        #endregion


        #region Обработчики, вызываемые при нажатии кнопок

        /// <summary>
        /// Обработчик, вызываемый при нажатии кнопок выбора звуковых файлов и пути к папке с эталонами
        /// </summary>
        private void BrowseButton_Click(object sender, EventArgs e)
        {
            // One handler serves both sound-field buttons and the folder button, and picks the
            // branch by sender identity. Both sound dialogs start in the application folder with
            // the WAV filter preselected (FilterIndex is 1-based).
            if (sender == soundOnDiffFilenameField.Button)
            {
                var browseZoneSoundFileDialog = new OpenFileDialog
                {
                    Filter = "WAV (*.wav) files|*.wav|MP3 (*.mp3) files|*.mp3",
                    InitialDirectory = Application.StartupPath,
                    Multiselect = false,
                    FilterIndex = 1,
                    RestoreDirectory = true,
                    Title = "Выберите звуковой файл"
                };
                if (browseZoneSoundFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    soundOnDiffFilenameField.Text = browseZoneSoundFileDialog.FileName;
                }
                browseZoneSoundFileDialog.Dispose();
                return;
            }
            // Same dialog setup as above, but the result goes into the first-encounter sound
            // field.
            if (sender == soundOnFirstEncounterFilenameField.Button)
            {
                var browseNewSoundFileDialog = new OpenFileDialog
                {
                    Filter = "WAV (*.wav) files|*.wav|MP3 (*.mp3) files|*.mp3",
                    InitialDirectory = Application.StartupPath,
                    Multiselect = false,
                    FilterIndex = 1,
                    RestoreDirectory = true,
                    Title = "Выберите звуковой файл"
                };
                if (browseNewSoundFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    soundOnFirstEncounterFilenameField.Text = browseNewSoundFileDialog.FileName;
                }
                browseNewSoundFileDialog.Dispose();
                return;
            }
            if (sender == browseReferenceImagePathButton)
            {
                var referenceImagePath = referenceImagePathTextBox.Text;
                // An empty path text makes the folder dialog start at the drive root instead.
                var defaultFolderPath = string.IsNullOrEmpty(referenceImagePath) ? @"C:\" : referenceImagePath;
                using (var dialog = new FolderBrowserDialog())
                {
                    dialog.SelectedPath = defaultFolderPath;
                    dialog.ShowNewFolderButton = true;
                    dialog.Description = "Выберите путь до папки с сохраненными эталонами";
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        referenceImagePathTextBox.Text = dialog.SelectedPath;                         
                    }
                }
            }
        }

        /// <summary>
        /// Обработчик, вызываемый при выборе анализатора
        /// </summary>
        private void OnSelectedValueChanged(object sender, EventArgs e)
        {
            // Steps: drop the old panel, store the selected GUID, then take the first registered
            // parameters type whose supported analyzer types include this analyzer's class. If no
            // type matches, no panel is added and the previous parameters object stays in
            // _settings.
            if (sender == imageAnalyzerComboBox)
            {
                RemoveParametersPanel();
                var analyzerGuid = (string) imageAnalyzerComboBox.SelectedValue;
                _settings.AnalyzerSettings.AnalyzerGuid = analyzerGuid;
                // The indexer throws KeyNotFoundException if the GUID is absent from
                // ImageAnalyzersInfo.
                var selectedAnalyzerInfo = ConfigurationManager.ImageAnalyzersInfo[analyzerGuid];
                var parametersTypesQuery =
                    ConfigurationManager.ImageAnalyzerParametersInfo.Where(kvp =>
                        kvp.Value.SupportedImageAnalyzerTypes.Any(x => x == selectedAnalyzerInfo.ImageAnalyzerClass));
                if (parametersTypesQuery.Any())
                {
                    var parametersInfo = parametersTypesQuery.First();
                    // Existing parameters are kept only when their GUID matches the found type.
                    // Otherwise a new object is created through the public parameterless
                    // constructor. For example, switching from analyzer A to B with a different
                    // parameters type and back to A yields fresh parameters, not A's earlier
                    // edits.
                    if (_settings.AnalyzerSettings.AnalyzerParameters == null || _settings.AnalyzerSettings.AnalyzerParametersGuid != parametersInfo.Key)
                    {
                        _settings.AnalyzerSettings.AnalyzerParametersGuid = parametersInfo.Key;
                        _settings.AnalyzerSettings.AnalyzerParameters = parametersInfo.Value.ImageAnalyzeraParametersClass
                            .GetConstructor(new Type[] {}).Invoke(new object[] { }) as IImageAnalyzerParameters;
                    }
                    AddParametersPanel();
                    
                }
                
            }



        }
        /// <summary>
        /// Each sound filename field is enabled only while its checkbox is checked. Both fields
        /// start disabled in InitializeComponent, and setting Checked in OnShow fires this handler
        /// only when the value actually changes.
        /// </summary>
        private void OnCheckedChanged(object sender, EventArgs e)
        {
            if (sender == soundOnFirstEncounterCheckBox)
            {
                soundOnFirstEncounterFilenameField.Enabled = soundOnFirstEncounterCheckBox.Checked;
                return;
            }

            if (sender == soundOnDiffCheckBox)
            {
                soundOnDiffFilenameField.Enabled = soundOnDiffCheckBox.Checked;
            }
        }

        /// <summary>
        /// Обработчик, вызываемый при тыкании "Устанавливать параметры анализатора по умолчанию" на панели для передачи параметров
        /// </summary>
        private void OnSetDefaultParametersRequested(object sender, EventArgs e)
        {
            // Resets the current parameters object in place. The panel is then rebuilt so its
            // editors show the reset values.
            _settings.AnalyzerSettings.AnalyzerParameters.SetDefaults();
            RemoveParametersPanel();
            AddParametersPanel();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a five-row main table holding the folder label, the path box with its browse
        /// button, the auto-compare checkbox, a two-page tab control and the OK button, and wires
        /// the Shown, click and CheckedChanged handlers. Defaults set here, such as pausing on
        /// differences and on first encounter or continuing when there are none, are overwritten by
        /// OnShow. The OK button carries DialogResult.OK, so clicking it closes a modally shown
        /// form with that result.
        /// </summary>
        private void InitializeComponent()
        {
            useAutoCompareWithReferenceCheckBox = new CheckBox();
            browseReferenceImagePathButton = new Button();
            referenceImagePathTextBox = new TextBox();
            tabControl1 = new TabControl();
            comparatorSettingsPage = new TabPage();
            imageAnalyzerParametersTableLayoutPanel = new TableLayoutPanel();
            label1 = new Label();
            imageAnalyzerComboBox = new ComboBox();
            imageAnalyzerParametersGroupBox = new GroupBox();
            useLearnModeCheckBox = new CheckBox();
            postCompareActionsPage = new TabPage();
            tableLayoutPanel3 = new TableLayoutPanel();
            suspZoneGroupBox = new GroupBox();
            tableLayoutPanel5 = new TableLayoutPanel();
            soundOnDiffFilenameField = new ButtonTextBox();
            soundOnDiffCheckBox = new CheckBox();
            saveDiffToFileCheckBox = new CheckBox();
            pauseOnDiffRB = new RadioButton();
            nextOnDiffRB = new RadioButton();
            noSuspZoneGroupBox = new GroupBox();
            tableLayoutPanel4 = new TableLayoutPanel();
            nextOnSafeRB = new RadioButton();
            pauseOnSafeRB = new RadioButton();
            firstRunGroupBox = new GroupBox();
            tableLayoutPanel6 = new TableLayoutPanel();
            soundOnFirstEncounterFilenameField = new ButtonTextBox();
            soundOnFirstEncounterCheckBox = new CheckBox();
            nextOnFirstEncounterRB = new RadioButton();
            pauseOnFirstEncounterRB = new RadioButton();
            useFirstEncounterHighlightCheckBox = new CheckBox();
            panel1 = new Panel();
            maxComparisonQueueLengthSpinner = new NumericUpDown();
            label2 = new Label();
            var mainPanel = new TableLayoutPanel();
            var label3 = new Label();
            var okButton = new Button();
            mainPanel.SuspendLayout();
            tabControl1.SuspendLayout();
            comparatorSettingsPage.SuspendLayout();
            imageAnalyzerParametersTableLayoutPanel.SuspendLayout();
            postCompareActionsPage.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            suspZoneGroupBox.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            noSuspZoneGroupBox.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            firstRunGroupBox.SuspendLayout();
            tableLayoutPanel6.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) maxComparisonQueueLengthSpinner).BeginInit();
            SuspendLayout();
            // 
            // mainPanel
            // 
            mainPanel.ColumnCount = 2;
            mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            mainPanel.ColumnStyles.Add(new ColumnStyle());
            mainPanel.Controls.Add(useAutoCompareWithReferenceCheckBox, 0, 2);
            mainPanel.Controls.Add(browseReferenceImagePathButton, 1, 1);
            mainPanel.Controls.Add(referenceImagePathTextBox, 0, 1);
            mainPanel.Controls.Add(label3, 0, 0);
            mainPanel.Controls.Add(okButton, 0, 4);
            mainPanel.Controls.Add(tabControl1, 0, 3);
            mainPanel.Dock = DockStyle.Fill;
            mainPanel.Location = new Point(0, 0);
            mainPanel.Name = "mainPanel";
            mainPanel.Padding = new Padding(5);
            mainPanel.RowCount = 5;
            mainPanel.RowStyles.Add(new RowStyle());
            mainPanel.RowStyles.Add(new RowStyle());
            mainPanel.RowStyles.Add(new RowStyle());
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            mainPanel.RowStyles.Add(new RowStyle());
            mainPanel.Size = new Size(511, 539);
            mainPanel.TabIndex = 8;
            // 
            // useAutoCompareWithReferenceCheckBox
            // 
            useAutoCompareWithReferenceCheckBox.Anchor = AnchorStyles.Left;
            useAutoCompareWithReferenceCheckBox.AutoSize = true;
            useAutoCompareWithReferenceCheckBox.Checked = true;
            useAutoCompareWithReferenceCheckBox.CheckState = CheckState.Checked;
            mainPanel.SetColumnSpan(useAutoCompareWithReferenceCheckBox, 2);
            useAutoCompareWithReferenceCheckBox.Location = new Point(8, 54);
            useAutoCompareWithReferenceCheckBox.Name = "useAutoCompareWithReferenceCheckBox";
            useAutoCompareWithReferenceCheckBox.Size = new Size(303, 17);
            useAutoCompareWithReferenceCheckBox.TabIndex = 10;
            useAutoCompareWithReferenceCheckBox.Text = "Использовать автоматическое сравнение с эталоном";
            useAutoCompareWithReferenceCheckBox.UseVisualStyleBackColor = true;
            // 
            // browseReferenceImagePathButton
            // 
            browseReferenceImagePathButton.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            browseReferenceImagePathButton.BackColor = SystemColors.ControlDark;
            browseReferenceImagePathButton.FlatStyle = FlatStyle.Flat;
            browseReferenceImagePathButton.Location = new Point(392, 25);
            browseReferenceImagePathButton.Name = "browseReferenceImagePathButton";
            browseReferenceImagePathButton.Size = new Size(111, 23);
            browseReferenceImagePathButton.TabIndex = 6;
            browseReferenceImagePathButton.Text = "Обзор";
            browseReferenceImagePathButton.UseVisualStyleBackColor = false;
            browseReferenceImagePathButton.Click += BrowseButton_Click;
            // 
            // referenceImagePathTextBox
            // 
            referenceImagePathTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            referenceImagePathTextBox.Location = new Point(8, 26);
            referenceImagePathTextBox.Name = "referenceImagePathTextBox";
            referenceImagePathTextBox.Size = new Size(378, 20);
            referenceImagePathTextBox.TabIndex = 5;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label3.AutoSize = true;
            label3.Location = new Point(7, 7);
            label3.Margin = new Padding(2);
            label3.Name = "label3";
            label3.Size = new Size(194, 13);
            label3.TabIndex = 4;
            label3.Text = "Путь к папке для хранения эталонов";
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            okButton.BackColor = SystemColors.ControlDark;
            mainPanel.SetColumnSpan(okButton, 2);
            okButton.DialogResult = DialogResult.OK;
            okButton.FlatStyle = FlatStyle.Flat;
            okButton.Location = new Point(8, 507);
            okButton.Name = "okButton";
            okButton.Size = new Size(495, 24);
            okButton.TabIndex = 9;
            okButton.Text = "Сохранить параметры";
            okButton.UseVisualStyleBackColor = false;
            // 
            // tabControl1
            // 
            mainPanel.SetColumnSpan(tabControl1, 2);
            tabControl1.Controls.Add(comparatorSettingsPage);
            tabControl1.Controls.Add(postCompareActionsPage);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Location = new Point(8, 77);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(495, 424);
            tabControl1.TabIndex = 12;
            // 
            // comparatorSettingsPage
            // 
            comparatorSettingsPage.BackColor = Color.FromArgb(102, 102, 102);
            comparatorSettingsPage.Controls.Add(imageAnalyzerParametersTableLayoutPanel);
            comparatorSettingsPage.Location = new Point(4, 22);
            comparatorSettingsPage.Name = "comparatorSettingsPage";
            comparatorSettingsPage.Padding = new Padding(3);
            comparatorSettingsPage.Size = new Size(487, 398);
            comparatorSettingsPage.TabIndex = 0;
            comparatorSettingsPage.Text = "Настройки анализатора";
            // 
            // imageAnalyzerParametersTableLayoutPanel
            // 
            imageAnalyzerParametersTableLayoutPanel.ColumnCount = 2;
            imageAnalyzerParametersTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            imageAnalyzerParametersTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            imageAnalyzerParametersTableLayoutPanel.Controls.Add(label1, 0, 0);
            imageAnalyzerParametersTableLayoutPanel.Controls.Add(imageAnalyzerComboBox, 0, 1);
            imageAnalyzerParametersTableLayoutPanel.Controls.Add(imageAnalyzerParametersGroupBox, 0, 2);
            imageAnalyzerParametersTableLayoutPanel.Controls.Add(useLearnModeCheckBox, 1, 1);
            imageAnalyzerParametersTableLayoutPanel.Dock = DockStyle.Fill;
            imageAnalyzerParametersTableLayoutPanel.Location = new Point(3, 3);
            imageAnalyzerParametersTableLayoutPanel.Name = "imageAnalyzerParametersTableLayoutPanel";
            imageAnalyzerParametersTableLayoutPanel.RowCount = 3;
            imageAnalyzerParametersTableLayoutPanel.RowStyles.Add(new RowStyle());
            imageAnalyzerParametersTableLayoutPanel.RowStyles.Add(new RowStyle());
            imageAnalyzerParametersTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            imageAnalyzerParametersTableLayoutPanel.Size = new Size(481, 392);
            imageAnalyzerParametersTableLayoutPanel.TabIndex = 0;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new Point(3, 3);
            label1.Margin = new Padding(3);
            label1.Name = "label1";
            label1.Size = new Size(359, 13);
            label1.TabIndex = 0;
            label1.Text = "Тип анализатора:";
            // 
            // imageAnalyzerComboBox
            // 
            imageAnalyzerComboBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            imageAnalyzerComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            imageAnalyzerComboBox.FormattingEnabled = true;
            imageAnalyzerComboBox.Location = new Point(3, 22);
            imageAnalyzerComboBox.Name = "imageAnalyzerComboBox";
            imageAnalyzerComboBox.Size = new Size(359, 21);
            imageAnalyzerComboBox.TabIndex = 1;
            // 
            // imageAnalyzerParametersGroupBox
            // 
            imageAnalyzerParametersTableLayoutPanel.SetColumnSpan(imageAnalyzerParametersGroupBox, 2);
            imageAnalyzerParametersGroupBox.Dock = DockStyle.Fill;
            imageAnalyzerParametersGroupBox.Location = new Point(3, 49);
            imageAnalyzerParametersGroupBox.Name = "imageAnalyzerParametersGroupBox";
            imageAnalyzerParametersGroupBox.Size = new Size(475, 340);
            imageAnalyzerParametersGroupBox.TabIndex = 3;
            imageAnalyzerParametersGroupBox.TabStop = false;
            imageAnalyzerParametersGroupBox.Text = "Параметры анализатора";
            // 
            // useLearnModeCheckBox
            // 
            useLearnModeCheckBox.Anchor = AnchorStyles.None;
            useLearnModeCheckBox.AutoSize = true;
            useLearnModeCheckBox.Location = new Point(368, 24);
            useLearnModeCheckBox.Name = "useLearnModeCheckBox";
            useLearnModeCheckBox.Size = new Size(110, 17);
            useLearnModeCheckBox.TabIndex = 4;
            useLearnModeCheckBox.Text = "Режим обучения";
            useLearnModeCheckBox.UseVisualStyleBackColor = true;
            // 
            // postCompareActionsPage
            // 
            postCompareActionsPage.BackColor = Color.FromArgb(102, 102, 102);
            postCompareActionsPage.Controls.Add(tableLayoutPanel3);
            postCompareActionsPage.Location = new Point(4, 22);
            postCompareActionsPage.Name = "postCompareActionsPage";
            postCompareActionsPage.Padding = new Padding(3);
            postCompareActionsPage.Size = new Size(487, 398);
            postCompareActionsPage.TabIndex = 1;
            postCompareActionsPage.Text = "Действия после сравнения";
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.AutoSize = true;
            tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel3.ColumnCount = 1;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel3.Controls.Add(suspZoneGroupBox, 0, 2);
            tableLayoutPanel3.Controls.Add(noSuspZoneGroupBox, 0, 1);
            tableLayoutPanel3.Controls.Add(firstRunGroupBox, 0, 0);
            tableLayoutPanel3.Controls.Add(panel1, 0, 3);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(3, 3);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 5;
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.Size = new Size(481, 392);
            tableLayoutPanel3.TabIndex = 7;
            // 
            // suspZoneGroupBox
            // 
            suspZoneGroupBox.AutoSize = true;
            suspZoneGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            suspZoneGroupBox.Controls.Add(tableLayoutPanel5);
            suspZoneGroupBox.Dock = DockStyle.Fill;
            suspZoneGroupBox.Location = new Point(3, 217);
            suspZoneGroupBox.Name = "suspZoneGroupBox";
            suspZoneGroupBox.Size = new Size(475, 137);
            suspZoneGroupBox.TabIndex = 2;
            suspZoneGroupBox.TabStop = false;
            suspZoneGroupBox.Text = "При наличии подозрительных зон";
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.AutoSize = true;
            tableLayoutPanel5.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel5.ColumnCount = 1;
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel5.Controls.Add(soundOnDiffFilenameField, 0, 1);
            tableLayoutPanel5.Controls.Add(soundOnDiffCheckBox, 0, 0);
            tableLayoutPanel5.Controls.Add(saveDiffToFileCheckBox, 0, 2);
            tableLayoutPanel5.Controls.Add(pauseOnDiffRB, 0, 3);
            tableLayoutPanel5.Controls.Add(nextOnDiffRB, 0, 4);
            tableLayoutPanel5.Dock = DockStyle.Fill;
            tableLayoutPanel5.Location = new Point(3, 16);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 5;
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.Size = new Size(469, 118);
            tableLayoutPanel5.TabIndex = 2;
            // 
            // soundOnDiffFilenameField
            // 
            soundOnDiffFilenameField.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            soundOnDiffFilenameField.Cursor = Cursors.IBeam;
            soundOnDiffFilenameField.Enabled = false;
            soundOnDiffFilenameField.Location = new Point(3, 26);
            soundOnDiffFilenameField.Name = "soundOnDiffFilenameField";
            soundOnDiffFilenameField.ReadOnly = true;
            soundOnDiffFilenameField.Size = new Size(463, 20);
            soundOnDiffFilenameField.TabIndex = 1;
            soundOnDiffFilenameField.Text = "tada.wav";
            soundOnDiffFilenameField.ButtonClick += BrowseButton_Click;
            // 
            // soundOnDiffCheckBox
            // 
            soundOnDiffCheckBox.AutoSize = true;
            soundOnDiffCheckBox.Location = new Point(3, 3);
            soundOnDiffCheckBox.Name = "soundOnDiffCheckBox";
            soundOnDiffCheckBox.Size = new Size(151, 17);
            soundOnDiffCheckBox.TabIndex = 0;
            soundOnDiffCheckBox.Text = "Подать звуковой сигнал";
            soundOnDiffCheckBox.UseVisualStyleBackColor = true;
            soundOnDiffCheckBox.CheckedChanged += OnCheckedChanged;
            // 
            // saveDiffToFileCheckBox
            // 
            saveDiffToFileCheckBox.AutoSize = true;
            saveDiffToFileCheckBox.Location = new Point(3, 52);
            saveDiffToFileCheckBox.Name = "saveDiffToFileCheckBox";
            saveDiffToFileCheckBox.Size = new Size(179, 17);
            saveDiffToFileCheckBox.TabIndex = 2;
            saveDiffToFileCheckBox.Text = "Сохранить результаты в файл";
            saveDiffToFileCheckBox.UseVisualStyleBackColor = true;
            // 
            // pauseOnDiffRB
            // 
            pauseOnDiffRB.AutoSize = true;
            pauseOnDiffRB.Checked = true;
            pauseOnDiffRB.Location = new Point(3, 75);
            pauseOnDiffRB.Name = "pauseOnDiffRB";
            pauseOnDiffRB.Size = new Size(308, 17);
            pauseOnDiffRB.TabIndex = 3;
            pauseOnDiffRB.TabStop = true;
            pauseOnDiffRB.Text = "Ожидать действия оператора (с учетом длины очереди)";
            pauseOnDiffRB.UseVisualStyleBackColor = true;
            // 
            // nextOnDiffRB
            // 
            nextOnDiffRB.AutoSize = true;
            nextOnDiffRB.Location = new Point(3, 98);
            nextOnDiffRB.Name = "nextOnDiffRB";
            nextOnDiffRB.Size = new Size(204, 17);
            nextOnDiffRB.TabIndex = 4;
            nextOnDiffRB.Text = "Перейти к следующему сравнению";
            nextOnDiffRB.UseVisualStyleBackColor = true;
            // 
            // noSuspZoneGroupBox
            // 
            noSuspZoneGroupBox.AutoSize = true;
            noSuspZoneGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            noSuspZoneGroupBox.Controls.Add(tableLayoutPanel4);
            noSuspZoneGroupBox.Dock = DockStyle.Fill;
            noSuspZoneGroupBox.Location = new Point(3, 146);
            noSuspZoneGroupBox.Name = "noSuspZoneGroupBox";
            noSuspZoneGroupBox.Size = new Size(475, 65);
            noSuspZoneGroupBox.TabIndex = 0;
            noSuspZoneGroupBox.TabStop = false;
            noSuspZoneGroupBox.Text = "При отсутствии подозрительных зон";
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.AutoSize = true;
            tableLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel4.ColumnCount = 1;
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.Controls.Add(nextOnSafeRB, 0, 1);
            tableLayoutPanel4.Controls.Add(pauseOnSafeRB, 0, 0);
            tableLayoutPanel4.Dock = DockStyle.Fill;
            tableLayoutPanel4.Location = new Point(3, 16);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 2;
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.Size = new Size(469, 46);
            tableLayoutPanel4.TabIndex = 2;
            // 
            // nextOnSafeRB
            // 
            nextOnSafeRB.AutoSize = true;
            nextOnSafeRB.Checked = true;
            nextOnSafeRB.Location = new Point(3, 26);
            nextOnSafeRB.Name = "nextOnSafeRB";
            nextOnSafeRB.Size = new Size(204, 17);
            nextOnSafeRB.TabIndex = 0;
            nextOnSafeRB.TabStop = true;
            nextOnSafeRB.Text = "Перейти к следующему сравнению";
            nextOnSafeRB.UseVisualStyleBackColor = true;
            // 
            // pauseOnSafeRB
            // 
            pauseOnSafeRB.AutoSize = true;
            pauseOnSafeRB.Location = new Point(3, 3);
            pauseOnSafeRB.Name = "pauseOnSafeRB";
            pauseOnSafeRB.Size = new Size(308, 17);
            pauseOnSafeRB.TabIndex = 1;
            pauseOnSafeRB.Text = "Ожидать действия оператора (с учетом длины очереди)";
            pauseOnSafeRB.UseVisualStyleBackColor = true;
            // 
            // firstRunGroupBox
            // 
            firstRunGroupBox.AutoSize = true;
            firstRunGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            firstRunGroupBox.Controls.Add(tableLayoutPanel6);
            firstRunGroupBox.Dock = DockStyle.Fill;
            firstRunGroupBox.Location = new Point(3, 3);
            firstRunGroupBox.Name = "firstRunGroupBox";
            firstRunGroupBox.Size = new Size(475, 137);
            firstRunGroupBox.TabIndex = 4;
            firstRunGroupBox.TabStop = false;
            firstRunGroupBox.Text = "При первом проезде";
            // 
            // tableLayoutPanel6
            // 
            tableLayoutPanel6.AutoSize = true;
            tableLayoutPanel6.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel6.ColumnCount = 1;
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel6.Controls.Add(soundOnFirstEncounterFilenameField, 0, 2);
            tableLayoutPanel6.Controls.Add(soundOnFirstEncounterCheckBox, 0, 1);
            tableLayoutPanel6.Controls.Add(nextOnFirstEncounterRB, 0, 4);
            tableLayoutPanel6.Controls.Add(pauseOnFirstEncounterRB, 0, 3);
            tableLayoutPanel6.Controls.Add(useFirstEncounterHighlightCheckBox, 0, 0);
            tableLayoutPanel6.Dock = DockStyle.Fill;
            tableLayoutPanel6.Location = new Point(3, 16);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            tableLayoutPanel6.RowCount = 5;
            tableLayoutPanel6.RowStyles.Add(new RowStyle());
            tableLayoutPanel6.RowStyles.Add(new RowStyle());
            tableLayoutPanel6.RowStyles.Add(new RowStyle());
            tableLayoutPanel6.RowStyles.Add(new RowStyle());
            tableLayoutPanel6.RowStyles.Add(new RowStyle());
            tableLayoutPanel6.Size = new Size(469, 118);
            tableLayoutPanel6.TabIndex = 3;
            // 
            // soundOnFirstEncounterFilenameField
            // 
            soundOnFirstEncounterFilenameField.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            soundOnFirstEncounterFilenameField.Cursor = Cursors.IBeam;
            soundOnFirstEncounterFilenameField.Enabled = false;
            soundOnFirstEncounterFilenameField.Location = new Point(3, 49);
            soundOnFirstEncounterFilenameField.Name = "soundOnFirstEncounterFilenameField";
            soundOnFirstEncounterFilenameField.ReadOnly = true;
            soundOnFirstEncounterFilenameField.Size = new Size(463, 20);
            soundOnFirstEncounterFilenameField.TabIndex = 4;
            soundOnFirstEncounterFilenameField.Text = "tada.wav";
            soundOnFirstEncounterFilenameField.ButtonClick += BrowseButton_Click;
            // 
            // soundOnFirstEncounterCheckBox
            // 
            soundOnFirstEncounterCheckBox.AutoSize = true;
            soundOnFirstEncounterCheckBox.Location = new Point(3, 26);
            soundOnFirstEncounterCheckBox.Name = "soundOnFirstEncounterCheckBox";
            soundOnFirstEncounterCheckBox.Size = new Size(151, 17);
            soundOnFirstEncounterCheckBox.TabIndex = 3;
            soundOnFirstEncounterCheckBox.Text = "Подать звуковой сигнал";
            soundOnFirstEncounterCheckBox.UseVisualStyleBackColor = true;
            soundOnFirstEncounterCheckBox.CheckedChanged += OnCheckedChanged;
            // 
            // nextOnFirstEncounterRB
            // 
            nextOnFirstEncounterRB.AutoSize = true;
            nextOnFirstEncounterRB.Location = new Point(3, 98);
            nextOnFirstEncounterRB.Name = "nextOnFirstEncounterRB";
            nextOnFirstEncounterRB.Size = new Size(204, 17);
            nextOnFirstEncounterRB.TabIndex = 0;
            nextOnFirstEncounterRB.Text = "Перейти к следующему сравнению";
            nextOnFirstEncounterRB.UseVisualStyleBackColor = true;
            // 
            // pauseOnFirstEncounterRB
            // 
            pauseOnFirstEncounterRB.AutoSize = true;
            pauseOnFirstEncounterRB.Checked = true;
            pauseOnFirstEncounterRB.Location = new Point(3, 75);
            pauseOnFirstEncounterRB.Name = "pauseOnFirstEncounterRB";
            pauseOnFirstEncounterRB.Size = new Size(308, 17);
            pauseOnFirstEncounterRB.TabIndex = 1;
            pauseOnFirstEncounterRB.TabStop = true;
            pauseOnFirstEncounterRB.Text = "Ожидать действия оператора (с учетом длины очереди)";
            pauseOnFirstEncounterRB.UseVisualStyleBackColor = true;
            // 
            // useFirstEncounterHighlightCheckBox
            // 
            useFirstEncounterHighlightCheckBox.AutoSize = true;
            useFirstEncounterHighlightCheckBox.Location = new Point(3, 3);
            useFirstEncounterHighlightCheckBox.Name = "useFirstEncounterHighlightCheckBox";
            useFirstEncounterHighlightCheckBox.Size = new Size(117, 17);
            useFirstEncounterHighlightCheckBox.TabIndex = 2;
            useFirstEncounterHighlightCheckBox.Text = "Выделить рамкой";
            useFirstEncounterHighlightCheckBox.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            panel1.AutoSize = true;
            panel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panel1.Controls.Add(maxComparisonQueueLengthSpinner);
            panel1.Controls.Add(label2);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(3, 360);
            panel1.Name = "panel1";
            panel1.Size = new Size(475, 30);
            panel1.TabIndex = 5;
            // 
            // maxComparisonQueueLengthSpinner
            // 
            maxComparisonQueueLengthSpinner.Location = new Point(242, 7);
            maxComparisonQueueLengthSpinner.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            maxComparisonQueueLengthSpinner.Name = "maxComparisonQueueLengthSpinner";
            maxComparisonQueueLengthSpinner.Size = new Size(45, 20);
            maxComparisonQueueLengthSpinner.TabIndex = 1;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(3, 9);
            label2.Name = "label2";
            label2.Size = new Size(233, 13);
            label2.TabIndex = 0;
            label2.Text = "Длина очереди сравнения (0 - бесконечная):";
            // 
            // ImageCompareSettingsForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(102, 102, 102);
            ClientSize = new Size(511, 539);
            Controls.Add(mainPanel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "ImageCompareSettingsForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Параметры работы с эталонами";
            Shown += OnShow;
            mainPanel.ResumeLayout(false);
            mainPanel.PerformLayout();
            tabControl1.ResumeLayout(false);
            comparatorSettingsPage.ResumeLayout(false);
            imageAnalyzerParametersTableLayoutPanel.ResumeLayout(false);
            imageAnalyzerParametersTableLayoutPanel.PerformLayout();
            postCompareActionsPage.ResumeLayout(false);
            postCompareActionsPage.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            suspZoneGroupBox.ResumeLayout(false);
            suspZoneGroupBox.PerformLayout();
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            noSuspZoneGroupBox.ResumeLayout(false);
            noSuspZoneGroupBox.PerformLayout();
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            firstRunGroupBox.ResumeLayout(false);
            firstRunGroupBox.PerformLayout();
            tableLayoutPanel6.ResumeLayout(false);
            tableLayoutPanel6.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) maxComparisonQueueLengthSpinner).EndInit();
            ResumeLayout(false);
        }
    }
}
