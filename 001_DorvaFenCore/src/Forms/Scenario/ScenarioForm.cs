using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Forms.Scenario.Helpers;

namespace DorvaFen.Core.Forms.Scenario
{
    /// <summary>
    /// Edits one scenario: its name, whether it runs, and its chain of stages.
    /// </summary>
    public class ScenarioForm : Form, IEditableForm<Classes.Scenario.Scenario>
    {
        private readonly AssociationController<ScenarioStage, StageForm> _stagesController;
        private readonly ScenarioDataManager _storage;
        private readonly TextBox _nameTextBox;
        private readonly CheckBox _isActiveCheckBox;
        private readonly TableLayoutPanel _stagesPanel;
        private readonly Button _okButton;

        /// <summary>
        /// A new scenario built from the controls; its stages are numbered from 0 in list order.
        /// </summary>
        public Classes.Scenario.Scenario EditableElement =>
            new Classes.Scenario.Scenario(_stagesController.GetListOfAssociatedElements((i, stage) => stage.StageID = i))
            {
                Name = _nameTextBox.Text,
                IsActive = _isActiveCheckBox.Checked,
                SystemId = _storage.GetAllDevicesWithUi().Select(d => _storage.GetScenarioObject(d.Key).SystemId).FirstOrDefault()
            };

        public ScenarioForm(Classes.Scenario.Scenario existingScenario, ScenarioDataManager storage, bool isEditing)
        {
            _storage = storage;

            Text = isEditing ? "Изменение сценария" : "Новый сценарий";
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(800, 500);
            MinimizeBox = false;

            var mainTable = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
            mainTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
            mainTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            mainTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 35));
            mainTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 35));
            mainTable.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            mainTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 40));

            _nameTextBox = new TextBox { Dock = DockStyle.Fill, Text = existingScenario?.Name ?? string.Empty };
            _isActiveCheckBox = ScenarioControlFactory.CreateCheckBox(existingScenario?.IsActive ?? true, "Выполнять");
            mainTable.Controls.Add(new Label { Text = "Название:", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft }, 0, 0);
            mainTable.Controls.Add(_nameTextBox, 1, 0);
            mainTable.Controls.Add(_isActiveCheckBox, 1, 1);

            var addStageButton = ScenarioControlFactory.CreateControlButton("Добавить этап");
            mainTable.Controls.Add(addStageButton, 0, 1);

            _stagesPanel = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                ColumnCount = 1,
                BackColor = System.Drawing.SystemColors.ControlLight
            };
            _stagesPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            mainTable.Controls.Add(_stagesPanel, 0, 2);
            mainTable.SetColumnSpan(_stagesPanel, 2);

            var buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            var cancelButton = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            _okButton = new Button { Text = "Сохранить", DialogResult = DialogResult.OK, Enabled = false };
            buttonsPanel.Controls.Add(cancelButton);
            buttonsPanel.Controls.Add(_okButton);
            mainTable.Controls.Add(buttonsPanel, 0, 3);
            mainTable.SetColumnSpan(buttonsPanel, 2);

            Controls.Add(mainTable);
            AcceptButton = _okButton;
            CancelButton = cancelButton;

            _stagesController = new AssociationController<ScenarioStage, StageForm>(this, _stagesPanel.Controls, storage);
            _stagesController.CreateLayoutControlFunc = StageForm.GenerateLayoutFunc(_stagesController);
            _stagesController.ControlCollectionChanged += ValidateForm;
            _nameTextBox.TextChanged += ValidateForm;
            addStageButton.Click += (s, a) => _stagesController.Add(new ScenarioStage { StageID = _stagesController.ControlCount });

            _stagesController.InitializeFromCollection(existingScenario?.Stages);
            ValidateForm(this, EventArgs.Empty);
        }

        private void ValidateForm(object sender, EventArgs e)
        {
            _okButton.Enabled = !string.IsNullOrWhiteSpace(_nameTextBox.Text) && _stagesController.ControlCount > 0;
        }

        DialogResult IEditableForm<Classes.Scenario.Scenario>.ShowDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }
    }
}
