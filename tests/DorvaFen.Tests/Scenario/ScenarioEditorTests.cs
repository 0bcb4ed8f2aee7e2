/*
 * Drives the scenario editor windows with UiScript steps and checks the scenarios they leave in
 * the manager. The first test goes from the manager through the scenario, stage, condition and
 * action dialogs. It then exports the scenario to an XML file and imports it back as a renamed
 * copy. The other tests check that a parameter type with no local name shows its own type and
 * property names, and that the manager closes on a system with no devices. They also check that
 * deleting a scenario removes its file only when the manager is saved.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Attributes;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Forms.Scenario;
using DorvaFen.Core.Forms.Scenario.Helpers;
using DorvaFen.Core.Interfaces.Services;
using DorvaFen.Core.Services.ExecutionParameters;
using DorvaFen.Tests.Plugins;
using DorvaFen.Tests.Ui;
using Xunit;
using ScenarioClass = DorvaFen.Core.Classes.Scenario.Scenario;

namespace DorvaFen.Tests.Scenario
{
    /// <summary>
    /// Two tests here use channel 14, and TestDevices registers a sensor only once per channel and
    /// id, so both tests get the same devices.
    /// </summary>
    public class ScenarioEditorTests
    {
        /// <summary>
        /// An execution parameter whose type and property carry no local name.
        /// </summary>
        public class UnnamedPulse : IExecutionParameter
        {
            /// <summary>
            /// The panel test expects this property to be the panel's only label, shown under its
            /// own name.
            /// </summary>
            [DisplayValue(ValueType = ParameterValueType.Boolean)]
            public bool Strong { get; set; }

            /// <summary>
            /// The panel's radio button is expected to read the type name, UnnamedPulse, not this
            /// string.
            /// </summary>
            public string ToUiString() => "Pulse";
        }

        /// <summary>
        /// Fills the condition dialog with one "signalled" state of the first device.
        /// </summary>
        private static void AddSignaledCondition(ConditionSimpleForm form)
        {
            // The state is added before okButton closes the dialog, because the next queued step
            // waits for the stage form the dialog returns to.
            UiScript.Click(form, "addSimpleState");
            UiScript.Click(form, "okButton");
        }

        [Fact]
        public void TheEditorBuildsAScenarioOfStagesConditionsAndActions()
        {
            // The sensors are registered before the manager is built so the editor has devices to
            // offer; the assertions below expect the start condition to target the first one.
            TestDevices.Sensor(14, 1);
            TestDevices.Sensor(14, 2);
            // The manager starts with no scenarios, so every scenario checked at the end came from
            // these steps.
            var manager = new ScenarioManagerForm(14, new List<ScenarioClass>());
            // The recording folder is deleted when the test ends, and with it the exported XML
            // file.
            using var recording = new TestRecording();
            var file = recording.PathOf("scenario.xml");

            // Each step waits until the newest visible window has exactly its type. StageForm
            // recurs because each condition or action dialog returns to it, and every later step
            // depends on the ones before it having closed their dialogs.
            new UiScript()
                .On<ScenarioManagerForm>(form => UiScript.Click(form, "addButton"))
                .On<ScenarioForm>(form =>
                {
                    // The first text box found in the scenario form is taken to be the name field.
                    UiScript.All<TextBox>(form).First().Text = "Проезд";
                    UiScript.Click(form, "Добавить этап");
                })
                .On<StageForm>(form =>
                {
                    UiScript.Find<TextBox>(form, "stageNameTextbox").Text = "Въезд";
                    UiScript.Click(form, "addStartConditionButton");
                })
                .On<ConditionSimpleForm>(AddSignaledCondition)
                .On<StageForm>(form => UiScript.Click(form, "addEndConditionButton"))
                .On<ConditionSimpleForm>(AddSignaledCondition)
                .On<StageForm>(form => UiScript.Click(form, "addStartActionButton"))
                .On<ActionListForm>(form => UiScript.Click(form, "Добавить действие"))
                .On<ActionSimpleForm>(form =>
                {
                    // Every radio button is clicked so that a service and a parameter end up
                    // chosen; the final assertions expect TestLaunchService with a
                    // LaunchParameter.
                    UiScript.All<RadioButton>(form).ToList().ForEach(radio => radio.PerformClick());
                    UiScript.Click(form, "okButton");
                })
                .On<ActionListForm>(form => UiScript.Click(form, "Сохранить"))
                .On<StageForm>(form => UiScript.Click(form, "confirmButton"))
                .On<ScenarioForm>(form => UiScript.Click(form, "Сохранить"))
                .On<ScenarioManagerForm>(form => UiScript.Click(form, "Экспорт"))
                .OnFileDialog(file)
                .On<ScenarioManagerForm>(form => UiScript.Click(form, "importButton"))
                .OnFileDialog(file)
                .On<ScenarioForm>(form =>
                {
                    // The imported scenario is renamed so the two entries can be told apart in the
                    // assertion on names.
                    UiScript.All<TextBox>(form).First().Text = "Проезд (копия)";
                    UiScript.Click(form, "Сохранить");
                })
                .On<ScenarioManagerForm>(form => UiScript.Click(form, "saveButton"))
                .Run(manager);

            Assert.Equal(new[] { "Проезд", "Проезд (копия)" }, manager.Scenarios.Select(s => s.Name));
            // Equal action text on both entries shows that the export and import kept the start
            // action.
            Assert.Equal(manager.Scenarios[0].Stages.Single().StageStartActions.Single().ToUiString(), manager.Scenarios[1].Stages.Single().StageStartActions.Single().ToUiString());
            var scenario = manager.Scenarios.First();
            Assert.Equal(("Проезд", 14), (scenario.Name, scenario.SystemId));
            var stage = scenario.Stages.Single();
            // The only stage created gets StageID 0.
            Assert.Equal((0, "Въезд"), (stage.StageID, stage.Name));
            // The cast succeeds only if the start condition is a single condition rather than an
            // operator node.
            Assert.Equal(TestDevices.Sensor(14, 1).Item1, ((ScenarioCondition)stage.StartingCondition).TargetObject);
            Assert.IsType<ScenarioCondition>(stage.EndingCondition);
            var action = stage.StageStartActions.Single();
            Assert.Equal(TestLaunchService.Guid, action.ServiceGuid);
            Assert.IsType<LaunchParameter>(action.Parameter);
        }

        [Fact]
        public void ParametersWithoutLocalNamesShowTheirOwnNames()
        {
            // No current value and a handler that does nothing are passed, because the test reads
            // only the built controls.
            var panel = ScenarioControlFactory.CreateExecutionParametersPanel(new[] { typeof(UnnamedPulse) }, null, (s, e) => { }, out _);
            Assert.Equal(("UnnamedPulse", "Strong"), (UiScript.All<RadioButton>(panel).Single().Text, UiScript.All<Label>(panel).Single().Text));
        }

        [Fact]
        public void TheManagerClosesWithoutDevicesAndDeletesFilesOnlyWhenSaved()
        {
            // The step below stores the dialog result here, and the test checks it after Run
            // returns.
            var result = DialogResult.None;
            new UiScript()
                .On<HostForm>(host =>
                {
                    // System 98 has no registered devices; the test expects the dialog to show a
                    // message box, answered OK by the next step, and then to return Cancel.
                    var empty = new ScenarioManagerForm(98, new List<ScenarioClass>());
                    Assert.False(empty.IsDisposed);
                    result = empty.ShowDialog(host);
                    // Closing the host ends Run once the inner dialog is done.
                    host.Close();
                })
                .OnMessageBox("OK")
                .Run(new HostForm());
            Assert.Equal(DialogResult.Cancel, result);

            TestDevices.Sensor(14, 1);
            // The file is named after the scenario, so the test can see whether deleting that
            // scenario removed it.
            var folder = Path.Combine(Application.StartupPath, "Scenarios");
            var file = Path.Combine(folder, "Удаляемый.xml");
            Directory.CreateDirectory(folder);
            File.WriteAllText(file, string.Empty);
            try
            {
                // Cancel runs first and must keep the file, so the file still exists when the save
                // pass checks that saving deletes it.
                foreach (var (button, kept) in new[] { ("cancelButton", true), ("saveButton", false) })
                {
                    var manager = new ScenarioManagerForm(14, new List<ScenarioClass> { new ScenarioClass { Name = "Удаляемый", SystemId = 14 } });
                    new UiScript().On<ScenarioManagerForm>(form =>
                    {
                        UiScript.Click(form, "Удалить");
                        UiScript.Click(form, button);
                    }).Run(manager);
                    Assert.Equal(kept, File.Exists(file));
                }
            }
            finally
            {
                // The folder is removed recursively even if an assertion fails.
                Directory.Delete(folder, true);
            }
        }
    }
}
