/*
 * Runs scenarios without the editor, covering stage progress on sensor signals, completion events,
 * veto and abort, the restartable countdown timer and an XML round trip. TwoStages builds the
 * shared fixture. Each test passes its own channel, so the sensors TestDevices keeps per channel
 * and id carry no state from one test into another. State is asserted right after each signal,
 * while completion results are taken from a BlockingQueue that fails after the shared timeout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Interfaces.Scenario;
using DorvaFen.Core.Services.ExecutionParameters;
using DorvaFen.Tests.Plugins;
using Xunit;
using ScenarioClass = DorvaFen.Core.Classes.Scenario.Scenario;

namespace DorvaFen.Tests.Scenario
{
    public class ScenarioTests
    {
        /// <summary>
        /// The condition requires the device's sensor to be signalled or released, as set by the
        /// flag.
        /// </summary>
        private static ScenarioCondition When(IScenarioObject device, bool signaled) => new ScenarioCondition(device, TestDevices.Signaled(signaled));

        /// <summary>
        /// Stage 0 starts when both sensors are signalled and switches the recording on; it ends
        /// when either is released, switching it off. Stage 1 has no start condition and ends when
        /// the first sensor or a device missing from the configuration is signalled; it also keeps
        /// a condition with no device yet.
        /// </summary>
        private static ScenarioClass TwoStages(int channel)
        {
            var (first, _) = TestDevices.Sensor(channel, 1);
            var (second, _) = TestDevices.Sensor(channel, 2);
            // Id 99 is never registered on the channel, so this reference stands for a device
            // absent from the configuration; after loading it is expected to be a MissingDevice.
            var missing = ConfigurationManager.GetBasicDeviceReference(channel, TestSensor.Guid, 99);
            return new ScenarioClass(new List<ScenarioStage>
            {
                new ScenarioStage
                {
                    // Stage 0's end condition has a 60-second satisfaction timer. Stage 1's end
                    // condition is built from a flat list of operands and operators by
                    // ToConditionTree, and its last operand has no device.
                    StageID = 0,
                    Name = "Въезд",
                    StartingCondition = new AndConditionalOperator(When(first, true), When(second, true)),
                    EndingCondition = new OrConditionalOperator(When(first, false), When(second, false)),
                    StageStartActions = { new ScenarioAction(first, TestLaunchService.Guid, new LaunchParameter { IsLaunched = true }) },
                    StageEndActions = { new ScenarioAction(first, TestLaunchService.Guid, new LaunchParameter { IsLaunched = false }) },
                    EndingConditionTimer = new ConditionSatisfactionTimer(true, 60)
                },
                new ScenarioStage
                {
                    StageID = 1,
                    Name = "Выезд",
                    EndingCondition = new IConditionTreeNode[] { When(first, true), new OrConditionalOperator(), When(missing, true), new OrConditionalOperator(), new ScenarioCondition() }.ToConditionTree()
                }
            }) { Name = "Проезд", SystemId = channel };
        }

        [Fact]
        public void StagesRunOnDeviceStatesAndTheScenarioReportsTheirResults()
        {
            var scenario = TwoStages(11);
            var (_, first) = TestDevices.Sensor(11, 1);
            var (_, second) = TestDevices.Sensor(11, 2);
            var completed = new BlockingQueue<ScenarioCompletedEventArgs>();
            scenario.OnScenarioComplete += (s, e) => completed.Add(e);

            // The steps below depend on the order of signals. After one sensor the AND is still
            // unmet and the scenario is only Started. After both, stage 0 runs and its start
            // action launches.
            scenario.Enable();
            first.Signal(true);
            Assert.Equal(ScenarioState.Started, scenario.ScenarioState);
            second.Signal(true);
            Assert.Equal(ScenarioState.StageInProgress, scenario.ScenarioState);
            Assert.Equal((TestLaunchService.Guid, true), (first.ExecutedServices.Last().Item1, ((LaunchParameter)first.ExecutedServices.Last().Item2).IsLaunched));

            // Releasing one sensor meets stage 0's OR end condition, so its end action sends
            // IsLaunched false. Stage 1 has no start condition, and the scenario stays
            // StageInProgress.
            first.Signal(false);
            Assert.False(((LaunchParameter)first.ExecutedServices.Last().Item2).IsLaunched);
            Assert.Equal(ScenarioState.StageInProgress, scenario.ScenarioState);

            // Signalling the first sensor meets stage 1's end condition, and the scenario reports
            // both stages and returns to Idle.
            first.Signal(true);
            var result = completed.Take();
            Assert.True(result.IsScenarioCompletionSuccessful);
            Assert.Equal(new[] { 0, 1 }, result.StageCompletionDetails.Keys.OrderBy(k => k));
            Assert.Equal(ScenarioState.Idle, scenario.ScenarioState);

            // A finished scenario runs again, with results of its own; both sensors are still
            // signalled, so its first stage starts at once.
            scenario.Enable();
            // Both sensors are still signalled when the scenario is enabled again.
            Assert.Equal(ScenarioState.StageInProgress, scenario.ScenarioState);
            first.Signal(false);
            first.Signal(true);
            Assert.Equal(new[] { 0, 1 }, completed.Take().StageCompletionDetails.Keys.OrderBy(k => k));
            // The earlier result still lists both stages after the second run, so each run reports
            // through its own details.
            Assert.Equal(new[] { 0, 1 }, result.StageCompletionDetails.Keys.OrderBy(k => k));
        }

        [Fact]
        public void ARestartedCountdownFinishesOnceFromItsLastStart()
        {
            // The timer is enabled with a one-second countdown.
            var timer = new ConditionSatisfactionTimer(true, 1);
            var finished = new BlockingQueue<string>();
            timer.StartCountdown(() => finished.Add("first"));
            // The first countdown would finish at 1.0 s, but the restart at 0.5 s moves the finish
            // to about 1.5 s. Only the second callback runs, and the 700 ms wait afterwards shows
            // that the first never fires.
            System.Threading.Thread.Sleep(500);
            timer.StartCountdown(() => finished.Add("second"));

            Assert.Equal("second", finished.Take());
            Assert.True(timer.Elapsed);
            Assert.False(finished.TryTake(TimeSpan.FromMilliseconds(700), out _));
        }

        [Fact]
        public void AVetoStopsTheStartAndAnAbortEndsARunningScenario()
        {
            var scenario = TwoStages(12);
            var (_, first) = TestDevices.Sensor(12, 1);
            var (_, second) = TestDevices.Sensor(12, 2);
            var completed = new BlockingQueue<ScenarioCompletedEventArgs>();
            scenario.OnScenarioComplete += (s, e) => completed.Add(e);
            var veto = true;
            // The handler reads veto on every start, so flipping the flag changes the next Enable.
            scenario.OnBeforeScenarioStarted += (s, e) => e.Cancel = veto;

            // A vetoed start completes at once with no stage results and leaves the scenario
            // Finished.
            scenario.Enable();
            Assert.Empty(completed.Take().StageCompletionDetails);
            Assert.Equal(ScenarioState.Finished, scenario.ScenarioState);

            veto = false;
            scenario.Enable();
            first.Signal(true);
            second.Signal(true);
            Assert.Equal(ScenarioState.StageInProgress, scenario.ScenarioState);
            // An abort during a stage also reports empty stage details.
            scenario.Abort();
            Assert.Empty(completed.Take().StageCompletionDetails);

            // After the abort, a signal that would have ended stage 0 runs no further actions.
            var actions = first.ExecutedServices.Count;
            first.Signal(false);
            Assert.Equal(actions, first.ExecutedServices.Count);
            Assert.Equal(ScenarioState.Finished, scenario.ScenarioState);
        }

        [Fact]
        public void ASavedScenarioLoadsBackWhole()
        {
            // Channel 13 keeps this round trip apart from the running tests' sensors.
            var scenario = TwoStages(13);
            var serializer = new XmlSerializer(typeof(ScenarioClass));
            var text = new StringWriter();
            serializer.Serialize(text, scenario);

            var loaded = (ScenarioClass)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Equal("Проезд", loaded.Name);
            // Describe sorts the condition texts, so a loaded tree that lists its operands in
            // another order still compares equal.
            Assert.Equal(scenario.Stages.Select(Describe), loaded.Stages.Select(Describe));
            // Same, not Equal: loading is expected to resolve the condition to the registered
            // device instance itself.
            Assert.Same(TestDevices.Sensor(13, 1).Item1, ((ScenarioCondition)loaded.Stages[0].StartingCondition.Left).TargetObject);
            // The satisfaction time survives the round trip, and the start timer that was never
            // set loads as disabled.
            Assert.Equal((60, false), (loaded.Stages[0].EndingConditionTimer.SatisfactionTime, loaded.Stages[0].StartingConditionTimer.Enable));
            Assert.IsType<MissingDevice>(loaded.Stages[1].EndingCondition.ToList().OfType<ScenarioCondition>().Select(c => c.TargetObject).OfType<BasicDevice>().Last());
            // The condition saved without a device loads with a null target.
            Assert.Null(loaded.Stages[1].EndingCondition.ToList().OfType<ScenarioCondition>().Last().TargetObject);
            // Stage 1 holds the missing device and the empty condition, and the test expects it
            // not to be executable after loading; the loaded scenario is also not active.
            Assert.False(loaded.Stages[1].IsStageExecutable);
            Assert.False(loaded.IsActive);
        }

        /// <summary>
        /// A tree read back may list its operands in another order, so conditions are compared as a set.
        /// </summary>
        private static string Describe(ScenarioStage stage) =>
            string.Join("|", new[] { stage.StageID.ToString(), stage.Name }
                .Concat(stage.StartingCondition.ToList().Concat(stage.EndingCondition.ToList()).Select(node => node.ToUiString()).OrderBy(text => text))
                .Concat(stage.StageStartActions.Concat(stage.StageEndActions).Select(action => action.ToUiString())));
    }
}
