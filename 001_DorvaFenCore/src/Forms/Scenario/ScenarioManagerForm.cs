/*
 * Shows the scenarios of one system id as rows in controlPanel and lets the user edit, activate,
 * import, export and delete them, with an AssociationController owning the rows and building each
 * one through CreateScenarioControl. Scenarios with other system ids are kept aside and are never
 * shown, and GetResultingList appends them to this system's rows when the dialog ends with OK.
 * Deleted scenarios are only recorded, and their files are removed when the form closes with OK.
 * Every change of the row collection runs ValidateForm, which blocks saving while two rows share a
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Forms.Scenario.Helpers;

namespace DorvaFen.Core.Forms.Scenario
{
    /// <summary>
    /// Scenario manager form
    /// </summary>
    public partial class ScenarioManagerForm : Form
    {
        /// <summary>
        /// Holds the rows placed in controlPanel, creates each one with CreateScenarioControl and
        /// raises ControlCollectionChanged when rows are added or removed.
        /// </summary>
        private readonly AssociationController<Classes.Scenario.Scenario, ScenarioForm> _controller;
        private readonly List<Classes.Scenario.Scenario> _scenarios;
        /// <summary>
        /// Scenarios of other system ids, which are not shown; without them the list returned on OK
        /// would hold only this system's scenarios.
        /// </summary>
        private readonly List<Classes.Scenario.Scenario> _ignoredScenarios;
        // Their files are deleted only when the list is saved.
        private readonly List<Classes.Scenario.Scenario> _deletedScenarios = new List<Classes.Scenario.Scenario>();

        /// <summary>
        /// With OK the list is rebuilt from the current rows plus the ignored scenarios; with any
        /// other result the list passed to the constructor is returned as it came.
        /// </summary>
        public List<Classes.Scenario.Scenario> Scenarios
            => DialogResult == DialogResult.OK ? GetResultingList() : _scenarios;

        public ScenarioManagerForm(int systemId, ICollection<Classes.Scenario.Scenario> scenarios)
        {
            this.InitializeComponent();
            this.Text = $"Менеджер сценариев КПП {systemId}";

            // The device check runs before the controller is built; on an empty device list the
            // message appears while the form is still being constructed.
            var storage = new ScenarioDataManager(systemId);
            CheckDevicesList(storage);

            _controller = new AssociationController<Classes.Scenario.Scenario, ScenarioForm>(
                this,
                this.controlPanel.Controls,
                storage,
                CreateScenarioControl);

            _controller.ControlCollectionChanged += ValidateForm;
            // The files are deleted only when the dialog ends with OK, so cancelling leaves the
            // files of removed rows on disk.
            FormClosed += (s, a) => { if (DialogResult == DialogResult.OK) _deletedScenarios.ForEach(DeleteScenario); };

            _scenarios = scenarios as List<Classes.Scenario.Scenario>;
            // Example: with systemId 2 and incoming ids 1, 2, 2, one scenario is set aside here
            // and two rows are created below.
            _ignoredScenarios = scenarios.Where(x => x.SystemId != systemId).ToList(); // Сохранение всех сценариев для других СГК
            _controller.InitializeFromCollection(scenarios.Where(x => x.SystemId == systemId).ToList()); // Добавление сценариев для нужной СГК
        }
        
        /// <summary>
        /// Called by the controller for each scenario it shows. It lays out one row in five
        /// columns: the checkbox at 115 px, the name filling the remaining width, then export, edit
        /// and delete at 100 px each.
        /// </summary>
        private AssociableLayoutPanel<Classes.Scenario.Scenario> CreateScenarioControl(int stageId, Classes.Scenario.Scenario associatedScenario)
        {
            var columnStyles = new List<ColumnStyle>
            {
                new ColumnStyle(SizeType.Absolute, 115),
                new ColumnStyle(SizeType.Percent, 100),
                new ColumnStyle(SizeType.Absolute, 100),
                new ColumnStyle(SizeType.Absolute, 100),
                new ColumnStyle(SizeType.Absolute, 100)
            };
            var scenarioLayout = ScenarioControlFactory.CreateTableRowLayout(associatedScenario, columnStyles);

            var scenarioName = ScenarioControlFactory.CreateLabel(associatedScenario.ToUiString(), "elementName", false, true);
            var isActiveCheckBox = ScenarioControlFactory.CreateCheckBox(scenarioLayout.AssociatedElement.IsActive, "Выполнять");

            // The checkbox writes straight into the associated scenario object, so the flag
            // changes on that object itself and not on a copy.
            isActiveCheckBox.CheckedChanged += (s, a) => { scenarioLayout.AssociatedElement.IsActive = isActiveCheckBox.Checked; };
            // Each row adds its own handler to the shared enable and disable buttons, so a single
            // click sets the checkbox of every row that was created.
            enableAllButton.Click += (s, a) => { isActiveCheckBox.Checked = true; };
            disableAllButton.Click += (s, a) => { isActiveCheckBox.Checked = false; };

            scenarioLayout.Controls.Add(isActiveCheckBox, 0, 0);
            scenarioLayout.Controls.Add(scenarioName, 1, 0);

            var scenarioExportButton = ScenarioControlFactory.CreateControlButton("Экспорт");
            var scenarioEditButton = ScenarioControlFactory.CreateControlButton("Изменить");
            var scenarioDeleteButton = ScenarioControlFactory.CreateControlButton("Удалить");

            scenarioExportButton.Click += (s, a) => { ExportScenario(scenarioLayout.AssociatedElement); };
            scenarioEditButton.Click += (s, a) => { _controller.Edit(scenarioLayout); };
            // The scenario is recorded before its row is removed, so its file can still be found
            // and deleted when the form closes with OK.
            scenarioDeleteButton.Click += (s, a) =>
            {
                _deletedScenarios.Add(scenarioLayout.AssociatedElement);
                this._controller.Remove(scenarioLayout);
            };

            scenarioLayout.Controls.Add(scenarioExportButton, 2, 0);
            scenarioLayout.Controls.Add(scenarioEditButton, 3, 0);
            scenarioLayout.Controls.Add(scenarioDeleteButton, 4, 0);

            return scenarioLayout;
        }

        private void CheckDevicesList(ScenarioDataManager storage)
        {
            if (!storage.IsDeviceListEmpty)
            {
                return;
            }

            MessageBox.Show(
                "Невозможно работать со сценариями с пустой конфигурацией системы! Проверьте что все оборудование инициализировано корректно",
                "Отмена!",
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
            // Closed once shown: closing before there is a window would dispose the form.
            this.Load += (s, a) => this.Close();
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            // The checks are separate ifs, and since sender is a single button, only one branch
            // does anything on a click.
            if (sender == addButton)
            {
                _controller.Add(null, true);
            }

            if (sender == this.deleteAllButton)
            {
                // The elements are collected before ClearAll, because afterwards the row
                // collection is empty and they could no longer be read.
                foreach (var control in _controller.PanelCollection())
                {
                    _deletedScenarios.Add(control.AssociatedElement);
                }

                _controller.ClearAll();
            }

            if (sender == importButton)
            {
                var browseDialog = new OpenFileDialog
                {
                    DefaultExt = ".xml",
                    Filter = "Text documents (.xml)|*.xml",
                    Title = "Загрузить сценарий",
                    InitialDirectory = Application.ExecutablePath,
                    CheckFileExists = true,
                    CheckPathExists = true,
                };

                if (browseDialog.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }

                var filename = browseDialog.FileName;

                try
                {
                    var serializer = new XmlSerializer(typeof(Classes.Scenario.Scenario));

                    // The reader prohibits DTDs, resolves no external resources and skips
                    // whitespace while reading the file.
                    using (var fs = new FileStream(filename, FileMode.Open))
                    using (var reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreWhitespace = true }))
                    {
                        // A null result, or an object of another type, is turned into an
                        // exception, and the catch below shows it to the user as a message.
                        if (!(serializer.Deserialize(reader) is Classes.Scenario.Scenario scenario))
                        {
                            throw new NullReferenceException("Scenario object is empty!");
                        }

                        _controller.Add(scenario, true);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        $"Не удалось загрузить файл сценария!\nОшибка:\n{ex.Message}",
                        "Отмена!",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// FileMode.Create truncates any existing file, so an overwrite is confirmed first through
        /// OverwritePrompt.
        /// </summary>
        private static void ExportScenario(Classes.Scenario.Scenario scenario)
        {
            var browseDialog = new SaveFileDialog
            {
                FileName = scenario.Name,
                DefaultExt = ".xml",
                Filter = "Text documents (.xml)|*.xml",
                AddExtension = true,
                Title = "Сохранить сценарий",
                OverwritePrompt = true,
                InitialDirectory = Application.ExecutablePath,
            };

            if (browseDialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            var filename = browseDialog.FileName;

            try
            {
                var serializer = new XmlSerializer(typeof(Classes.Scenario.Scenario));
                using (var fs = new FileStream(filename, FileMode.Create))
                {
                    serializer.Serialize(fs, scenario);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    $"Не удалось сохранить файл сценария!\nОшибка:\n{ex.Message}",
                    "Отмена!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        private static void DeleteScenario(Classes.Scenario.Scenario scenario)
        {
            // The path is built from the startup folder, a Scenarios subfolder and the name; for
            // example, "Gate" gives StartupPath\Scenarios\Gate.xml. If the file does not exist,
            // nothing happens.
            var filename = Application.StartupPath + "\\Scenarios\\" + scenario.Name + ".xml";
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
        }

        private void ValidateForm(object sender, EventArgs e)
        {
            // With no rows the method returns early, which leaves saveButton enabled or disabled
            // as it was before.
            if (_controller.ControlCount == 0)
            {
                return;
            }

            // Names are compared with default string equality; for example, the names A, B, A form
            // a group A of count 2, and saving is disabled.
            bool thereAreSimilarNames = _controller.PanelCollection()
                                                   .Select(panel => panel.AssociatedElement.Name)
                                                   .GroupBy(name => name)
                                                   .Any(g => g.Count() > 1);

            saveButton.Enabled = !thereAreSimilarNames;
        }

        private List<Classes.Scenario.Scenario> GetResultingList()
        {
            // The rows of this system come first in the list, followed by the scenarios of other
            // systems kept from the constructor.
            var result = _controller.GetListOfAssociatedElements();

            result.AddRange(this._ignoredScenarios);

            return result;
        }
    }
}
