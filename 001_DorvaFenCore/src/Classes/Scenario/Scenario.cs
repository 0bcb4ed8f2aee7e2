/*
 * Runs an ordered chain of stages as one scenario and tracks progress in ScenarioState. Stage 0 is
 * the entry point: Enable switches it, and just before it starts, OnBeforeScenarioStarted
 * subscribers may veto the whole run. Each stage that passes the check gets OnStageStarted and
 * then OnStageComplete attached. Completion stores the stage result under its StageID and switches
 * on the stage with the next ID. When no next stage exists, OnScenarioComplete is raised with all
 * stored results and the state returns to Idle. A scenario read from XML with any non-executable
 * stage is invalid, never active and gets no handlers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Interfaces.Scenario;
using DorvaFen.Core.Classes.Exceptions;
using DorvaFen.Core.Utilities;
using DorvaFen.Core.Interfaces;

namespace DorvaFen.Core.Classes.Scenario
{
    [Serializable()]
    [XmlRoot("Scenario")]
    public class Scenario : IXmlSerializable, IUiString
    {
        private static ILogger _logger = new NLogLogger(typeof(Scenario).ToString());

        /// <summary>
        /// Completion args of each finished stage, keyed by StageID and handed to
        /// OnScenarioComplete. This class adds entries but never removes them.
        /// </summary>
        private readonly Dictionary<int, StageCompletedEventArgs> _stageCompletionDetails;

        /// <summary>
        /// Becomes false when any deserialized stage is not executable. It feeds into IsActive and
        /// ToUiString.
        /// </summary>
        private bool _valid;

        #region Properties

        public string Name { get; set; }
        public int SystemId { get; set; }

        public List<ScenarioStage> Stages { get; private set; }

        public ScenarioState ScenarioState { get; private set; }

        private bool _isActive;
        public bool IsActive
        {
            // Combines the stored flag with validity, so setting IsActive to true does not
            // activate an invalid scenario.
            get { return _isActive & _valid; }
            set { _isActive = value; }
        }

        #endregion

        #region Events

        public event EventHandler<BeforeStageStartEventArgs> OnBeforeScenarioStarted;
        public event EventHandler OnScenarioStarted;
        public event EventHandler<ScenarioCompletedEventArgs> OnScenarioComplete;            

        #endregion

        #region Constructors && Initialization

        /// <summary>
        /// Создает пустой сценарий, нужно для десериализации
        /// </summary>
        public Scenario()
        {
            Stages = new List<ScenarioStage>();
            ScenarioState = ScenarioState.Idle;
            _stageCompletionDetails = new Dictionary<int, StageCompletedEventArgs>();

            _isActive = true;
            _valid = true;
        }

        /// <summary>
        /// Создает сценарий из массива этапов, если этапы содержат обработчик, то он добавляется автоматически, в противном случае
        /// сценарии этого этапа не имеют таких подписчиков - это маленькие, отдельные последоватлеьности действий
        /// </summary>
        /// <param name="stages">Этапы сценария, упорядоченные по ID</param>
        public Scenario(List<ScenarioStage> stages) : this()
        {
            foreach (var cStage in stages)
            {
                // Only the pre-start check is attached up front; the other handlers are added as
                // each stage actually starts.
                cStage.OnBeforeStageStart += OnBeforeStageStart;
                Stages.Add(cStage);     
            }
        }
    
        #endregion

        #region Public Methods

        /// <summary>
        /// Активирует сценарий, отпраив в активное состояние начальный этап
        /// </summary>
        /// <param name="enable">Включить сценарий или выключить</param>
        public void Enable(bool enable = true)
        {
            _logger.Trace();
            // An inactive or invalid scenario ignores Enable, including Enable(false).
            if (!IsActive || Stages == null) { return; }

            // The stage with ID 0 is the only entry point; without it the scenario cannot run.
            var startStage = Stages.Find(x => x.StageID == 0);

            if (startStage == null)
                throw new ScenarioException("No starting stage found");

#pragma warning disable CS0618 // Type or member is obsolete
            // Enable(false) goes through the same call and switches the start stage off.
            startStage.ChangeStageState(enable);
#pragma warning restore CS0618 // Type or member is obsolete
        }

        /// <summary>
        /// Завершает сценарий, активные этапы не обрабатываются, детали самого этапа и обработка результата этапа не проиходит
        /// </summary>
        public void Abort()
        {
            // Every stage is switched off with the extra true argument. The state then jumps to
            // Finished and the results collected so far are reported, but the state does not
            // return to Idle here.
            foreach (var cStage in Stages)
                cStage.ChangeStageState(false, true);

            ScenarioState = ScenarioState.Finished;

            OnScenarioComplete?.Invoke(this, new ScenarioCompletedEventArgs(_stageCompletionDetails));
        }
        #endregion

        #region Event Handlers

        private void OnBeforeStageStart(object sender, BeforeStageStartEventArgs e)
        {
            ScenarioStage stage = sender as ScenarioStage;

            if (stage != null)
            {
                if (Stages == null)
                {
                    // With no stage list there is nothing to track, so the stage is not allowed to
                    // start.
                    e.Cancel = true;
                    return;
                }

                // Если начинается подпроцесс - не перехватываем обработку событий, т.к. они должны вызвать основной процесс
                if (Stages.Find(x => x.StageID == 0) == stage)
                {
                    // A start stage arriving while the scenario is past Idle and not yet Finished
                    // is cancelled, so a running scenario is not restarted from stage 0.
                    if (ScenarioState > ScenarioState.Idle && ScenarioState < ScenarioState.Finished)
                    {
                        e.Cancel = true;
                        return;
                    }

                    var beforeScenarioStartedEvtArgs = new BeforeStageStartEventArgs();
                    // Subscribers veto the run by setting Cancel on these args. A veto also
                    // cancels the stage, reports completion at once and leaves the state at
                    // Finished.
                    OnBeforeScenarioStarted?.Invoke(this, beforeScenarioStartedEvtArgs);

                    if (beforeScenarioStartedEvtArgs.Cancel == false)
                    {
                        ScenarioState = ScenarioState.Started;
                        OnScenarioStarted?.Invoke(this, EventArgs.Empty);
                    }
                    else
                    {
                        e.Cancel = true;
                        ScenarioState = ScenarioState.Finished;
                        OnScenarioComplete?.Invoke(this, new ScenarioCompletedEventArgs(_stageCompletionDetails));
                        return;
                    }
                    
                    
                }
                else if (ScenarioState < ScenarioState.Started || ScenarioState >= ScenarioState.Finished)
                {
                    // Stages other than the start may run only from Started up to, but not
                    // including, Finished; otherwise they are cancelled.
                    e.Cancel = true;
                    return;
                }

                // One subscription is added per allowed start, and OnStageStarted removes it once
                // it fires.
                stage.OnStageStarted += OnStageStarted;
            }
            else
            {
                e.Cancel = true;            
            }
        }

        private void OnStageStarted(object sender, EventArgs e)
        {
            ScenarioStage stage = sender as ScenarioStage;

            if (stage == null) { return; }

            _logger.Trace($"StageID: {stage.StageID}");

            // OnStageComplete is attached only now, so completion is handled only for stages that
            // reported starting through this scenario.
            ScenarioState = ScenarioState.StageInProgress;

            stage.OnStageStarted -= OnStageStarted;
            stage.OnStageComplete += OnStageComplete;
        }

        private void OnStageComplete(object sender, StageCompletedEventArgs e)
        {
            ScenarioStage stage = sender as ScenarioStage;

            if (stage == null) { return; }

            _logger.Trace($"StageID: {stage.StageID}");

            // сохраняем результат выполнения этапа
            _stageCompletionDetails.Add(stage.StageID, e);
            // Detached so that a later run of this stage must pass through the start handlers
            // again.
            stage.OnStageComplete -= OnStageComplete;

            // Включаем в работу следующий по номеру этап (хотя их id упорядочены, они могут начинаться не с 0, т.к. в
            // файле могут содержаться сценарии-подпроцессы, ID которых начинается с определённых значений)
            var nextStage = Stages.Find(x => x.StageID == (stage.StageID+1));

            // For example, when stage 2 completes, stage 3 is looked up. If it exists, the state
            // becomes StageComplete and stage 3 is switched on.
            if (nextStage != null)
            {
                ScenarioState = ScenarioState.StageComplete;
                nextStage.ChangeStageState(true);
            }
            else
            {
                // Having no next ID ends the run. The state is Finished while OnScenarioComplete
                // handlers run, then goes back to Idle so stage 0 can start the scenario again.
                ScenarioState = ScenarioState.Finished;

                var args = new ScenarioCompletedEventArgs(_stageCompletionDetails);
                _logger.Trace($"Scenario Completed. CompletionEventArgs: {args}");

                OnScenarioComplete?.Invoke(this, args);
                ScenarioState = ScenarioState.Idle;
            }
        }

        #endregion

        #region IXmlSerialization

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            reader.MoveToContent();
            Name = reader.GetAttribute("Name");
            // A missing IsActive attribute reads as false; text other than a boolean makes
            // bool.Parse throw.
            _isActive = bool.Parse(reader.GetAttribute("IsActive")??"False");

            reader.Read();

            // The result is cast to List<ScenarioStage>, so any other collection type would throw
            // InvalidCastException.
            Stages = (List<ScenarioStage>)SerializationHelper.ReadCollection<ScenarioStage>(reader,"Stage");

            

            // Проверяем на валидность этапы
            foreach (var cStage in Stages)
            {
                // A single non-executable stage is enough to mark the scenario invalid.
                if (cStage.IsStageExecutable) continue;

                _valid = false;
                break;
            }

            // Добавляем обработчики, если они есть
            if (_valid)
                foreach (var cStage in Stages)
                    cStage.OnBeforeStageStart += OnBeforeStageStart;
                
                

            reader.Read();
            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Only Name, IsActive and the stages are written. SystemId and the validity flag are
            // not stored.
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("IsActive", _isActive.ToString());
            writer.WriteStartElement("Stages");
            SerializationHelper.WriteCollection<ScenarioStage>(writer, Stages, "Stage");
            writer.WriteEndElement();
        }

        #endregion
        
        public string ToUiString()
        {
            // An invalid scenario gets a disabled suffix after its name.
            return Name + (_valid ? string.Empty : " _(отключен)");
        }
    }
}
