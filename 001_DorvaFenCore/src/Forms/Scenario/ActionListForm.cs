using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Forms.Scenario.Helpers;

namespace DorvaFen.Core.Forms.Scenario
{
    /// <summary>
    /// Edits one list of actions of a stage.
    /// </summary>
    public class ActionListForm : Form, IEditableForm<ScenarioActionList>
    {
        private readonly AssociationController<ScenarioAction, ActionSimpleForm> _actionsController;
        private readonly Button _okButton;

        public ScenarioActionList EditableElement => new ScenarioActionList { Actions = _actionsController.GetListOfAssociatedElements() };

        public ActionListForm(ScenarioActionList existingList, ScenarioDataManager storage, bool isEditing)
        {
            Text = isEditing ? "Изменение действий" : "Новые действия";
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(700, 400);
            MinimizeBox = false;

            var mainTable = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3 };
            mainTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 35));
            mainTable.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            mainTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 40));

            var addActionButton = ScenarioControlFactory.CreateControlButton("Добавить действие");
            mainTable.Controls.Add(addActionButton, 0, 0);

            var actionsPanel = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                ColumnCount = 1,
                BackColor = System.Drawing.SystemColors.ControlLight
            };
            actionsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            mainTable.Controls.Add(actionsPanel, 0, 1);

            var buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            var cancelButton = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            _okButton = new Button { Text = "Сохранить", DialogResult = DialogResult.OK, Enabled = false };
            buttonsPanel.Controls.Add(cancelButton);
            buttonsPanel.Controls.Add(_okButton);
            mainTable.Controls.Add(buttonsPanel, 0, 2);

            Controls.Add(mainTable);
            AcceptButton = _okButton;
            CancelButton = cancelButton;

            _actionsController = new AssociationController<ScenarioAction, ActionSimpleForm>(this, actionsPanel.Controls, storage);
            _actionsController.CreateLayoutControlFunc = StageForm.GenerateLayoutFunc(_actionsController);
            _actionsController.ControlCollectionChanged += (s, a) => _okButton.Enabled = _actionsController.ControlCount > 0;
            addActionButton.Click += (s, a) => _actionsController.Add();

            _actionsController.InitializeFromCollection(existingList?.Actions);
        }

        DialogResult IEditableForm<ScenarioActionList>.ShowDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }
    }
}
