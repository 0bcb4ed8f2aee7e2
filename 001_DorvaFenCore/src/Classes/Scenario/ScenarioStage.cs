using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Interfaces.Scenario;

namespace DorvaFen.Core.Classes.Scenario
{
    /// <summary>
    /// One step of a scenario. Once enabled it waits for its starting condition, runs its start
    /// actions, waits for its ending condition, runs its end actions and reports completion. Each
    /// wait may be bounded by a timer; a wait that times out reports its condition as not met.
    /// </summary>
    [Serializable]
    [XmlRoot("ScenarioStage")]
    public class ScenarioStage : IUiString, IXmlSerializable
    {
        /// <summary>
        /// Idle, then WaitingForStart on enable, then WaitingForEnd once started, then Idle again
        /// on end, timeout, disable or re-enable.
        /// </summary>
        private enum StageState
        {
            Idle,
            WaitingForStart,
            WaitingForEnd
        }

        /// <summary>
        /// Guards _state, subscriptions and timers; events and actions run outside it, so handlers
        /// may call back into the stage.
        /// </summary>
        private readonly object _syncObj = new object();
        private StageState _state = StageState.Idle;

        public int StageID { get; set; }

        public string Name { get; set; }

        public IConditionTreeNode StartingCondition { get; set; }

        public IConditionTreeNode EndingCondition { get; set; }

        public List<ScenarioAction> StageStartActions { get; set; } = new List<ScenarioAction>();

        public List<ScenarioAction> StageEndActions { get; set; } = new List<ScenarioAction>();

        public ConditionSatisfactionTimer StartingConditionTimer { get; set; } = new ConditionSatisfactionTimer(false);

        public ConditionSatisfactionTimer EndingConditionTimer { get; set; } = new ConditionSatisfactionTimer(false);

        /// <summary>
        /// False when a condition refers to a device missing from the configuration.
        /// </summary>
        public bool IsStageExecutable => !StartingCondition.IsMissingDevicesExist() && !EndingCondition.IsMissingDevicesExist();

        public event EventHandler<BeforeStageStartEventArgs> OnBeforeStageStart;

        public event EventHandler OnStageStarted;

        public event EventHandler<StageCompletedEventArgs> OnStageComplete;

        [Obsolete("Use ChangeStageState(bool enable, bool abort)")]
        public void ChangeStageState(bool enable)
        {
            ChangeStageState(enable, false);
        }

        /// <summary>
        /// Enabling starts the wait for the starting condition unless a handler of
        /// OnBeforeStageStart cancels it. Disabling a started stage completes it with its ending
        /// condition not met; an abort stops it without reporting.
        /// </summary>
        public void ChangeStageState(bool enable, bool abort)
        {
            if (enable)
            {
                var args = new BeforeStageStartEventArgs();
                // Raised before the lock; a cancel leaves the stage as it was, even mid-run.
                OnBeforeStageStart?.Invoke(this, args);
                if (args.Cancel)
                    return;

                lock (_syncObj)
                {
                    // Re-enabling a running stage drops its subscriptions and timers and restarts
                    // it without reporting completion.
                    Stop();
                    _state = StageState.WaitingForStart;
                    // Subscribe and arm the timer before the check below, so a change in between
                    // is not lost.
                    StartingCondition.ConditionSubscriptionManagement(OnStartingObjectStateChanged, true);
                    StartingConditionTimer.StartCountdown(OnStartingConditionTimeout);
                }

                // A condition that already holds, or none at all, starts the stage at once; the
                // state check in BeginStage stops a racing callback from starting it twice.
                if (StartingCondition == null || StartingCondition.IsMet(null))
                    BeginStage();
                return;
            }

            bool wasStarted;
            lock (_syncObj)
            {
                // Only a stage waiting for its end counts; disabling one still waiting to start
                // reports nothing.
                wasStarted = _state == StageState.WaitingForEnd;
                Stop();
            }

            if (wasStarted && !abort)
                CompleteStage(true, false);
        }

        public string ToUiString()
        {
            return Name;
        }

        private void OnStartingObjectStateChanged(object sender, EventArgs e)
        {
            // Unlocked pre-check; BeginStage repeats it under the lock.
            if (_state == StageState.WaitingForStart && StartingCondition.IsMet(sender as IScenarioObject))
                BeginStage();
        }

        private void OnEndingObjectStateChanged(object sender, EventArgs e)
        {
            // Likewise rechecked in EndStage.
            if (_state == StageState.WaitingForEnd && EndingCondition.IsMet(sender as IScenarioObject))
                EndStage(true);
        }

        private void OnStartingConditionTimeout()
        {
            lock (_syncObj)
            {
                // A timeout that lost the race to a start is ignored.
                if (_state != StageState.WaitingForStart)
                    return;
                Stop();
            }

            // Listeners see OnStageStarted before completion even here; no actions run and both
            // conditions report unmet.
            OnStageStarted?.Invoke(this, EventArgs.Empty);
            CompleteStage(false, false);
        }

        private void OnEndingConditionTimeout()
        {
            // End actions still run; reported as start met, end not met.
            EndStage(false);
        }

        private void BeginStage()
        {
            lock (_syncObj)
            {
                if (_state != StageState.WaitingForStart)
                    return;

                StartingCondition.ConditionSubscriptionManagement(OnStartingObjectStateChanged, false);
                StartingConditionTimer.CancelCountdown();
                _state = StageState.WaitingForEnd;
            }

            OnStageStarted?.Invoke(this, EventArgs.Empty);
            StageStartActions.ForEach(action => action.Execute());

            lock (_syncObj)
            {
                // A start handler or action may have disabled or re-enabled the stage; then no
                // ending wait is set up.
                if (_state != StageState.WaitingForEnd)
                    return;
                // Subscribed before the check below, as for the start.
                EndingCondition.ConditionSubscriptionManagement(OnEndingObjectStateChanged, true);
                EndingConditionTimer.StartCountdown(OnEndingConditionTimeout);
            }

            // No ending condition ends the stage right after the start actions.
            if (EndingCondition == null || EndingCondition.IsMet(null))
                EndStage(true);
        }

        private void EndStage(bool isEndingConditionSatisfied)
        {
            lock (_syncObj)
            {
                // Only the first of ending callback, timeout and immediate check gets past here.
                if (_state != StageState.WaitingForEnd)
                    return;
                Stop();
            }

            StageEndActions.ForEach(action => action.Execute());
            CompleteStage(true, isEndingConditionSatisfied);
        }

        private void CompleteStage(bool isStartingConditionSatisfied, bool isEndingConditionSatisfied)
        {
            // Outcomes: (true, true) end met; (true, false) end timed out or disabled; (false,
            // false) start timed out.
            OnStageComplete?.Invoke(this, new StageCompletedEventArgs(isStartingConditionSatisfied, isEndingConditionSatisfied));
        }

        /// <summary>
        /// Drops every subscription and timer; call under the lock.
        /// </summary>
        private void Stop()
        {
            StartingCondition.ConditionSubscriptionManagement(OnStartingObjectStateChanged, false);
            EndingCondition.ConditionSubscriptionManagement(OnEndingObjectStateChanged, false);
            StartingConditionTimer.CancelCountdown();
            EndingConditionTimer.CancelCountdown();
            _state = StageState.Idle;
        }

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Condition trees are stored flat (operators keep no children) and rebuilt on reading;
        /// a timer is stored as its time in seconds, 0 when it is off.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("StageID", StageID.ToString());
            writer.WriteAttributeString("Name", Name ?? string.Empty);
            // A disabled timer writes "0"; an enabled one with SatisfactionTime 30 writes "30".
            writer.WriteAttributeString("StartingConditionTimer", (StartingConditionTimer.Enable ? StartingConditionTimer.SatisfactionTime : 0).ToString());
            writer.WriteAttributeString("EndingConditionTimer", (EndingConditionTimer.Enable ? EndingConditionTimer.SatisfactionTime : 0).ToString());

            // ReadXml reads the four lists by position, not by name, so keep this order.
            WriteList(writer, "StartingCondition", StartingCondition.ToList(), "Condition");
            WriteList(writer, "EndingCondition", EndingCondition.ToList(), "Condition");
            WriteList(writer, "StageStartActions", StageStartActions, "Action");
            WriteList(writer, "StageEndActions", StageEndActions, "Action");
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            // Attributes are read before Read() leaves the start tag; a missing StageID gives 0, a
            // missing Name null.
            StageID = Convert.ToInt32(reader.GetAttribute("StageID"));
            Name = reader.GetAttribute("Name");
            StartingConditionTimer = ConditionSatisfactionTimer.CreateTimer(reader.GetAttribute("StartingConditionTimer"));
            EndingConditionTimer = ConditionSatisfactionTimer.CreateTimer(reader.GetAttribute("EndingConditionTimer"));
            reader.Read();

            StartingCondition = ReadList<IConditionTreeNode>(reader, "Condition").ToConditionTree();
            EndingCondition = ReadList<IConditionTreeNode>(reader, "Condition").ToConditionTree();
            StageStartActions = ReadList<ScenarioAction>(reader, "Action").ToList();
            StageEndActions = ReadList<ScenarioAction>(reader, "Action").ToList();

            // Consumes the stage's end tag, leaving the caller's reader after this element.
            reader.ReadEndElement();
        }

        private static void WriteList<T>(XmlWriter writer, string listName, ICollection<T> items, string itemName) where T : class
        {
            writer.WriteStartElement(listName);
            writer.WriteCollection(items, itemName);
            writer.WriteEndElement();
        }

        private static ICollection<T> ReadList<T>(XmlReader reader, string itemName) where T : class
        {
            var items = reader.ReadCollection<T>(itemName);
            // Steps past the list element, empty or closing.
            reader.Read();
            return items;
        }

        #endregion
    }
}
