/*
 * Leaf condition that holds when a target scenario object is in a required state. Left and Right
 * are always null, so it ends a branch of a condition tree. IsMet caches its last answer and asks
 * the target again only when needed. Callers learn when to ask through the target's StateChanged
 * event. Without both a target and a state the condition is never met and does not subscribe.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Interfaces.Scenario;
using DorvaFen.Core.Utilities;
using DorvaFen.Core.Interfaces;


namespace DorvaFen.Core.Classes.Scenario
{
    [Serializable]
    [XmlRoot("Condition")]
    public class ScenarioCondition : IConditionTreeNode, IUiString, IXmlSerializable
    {
        private static ILogger _logger = new NLogLogger(typeof(ScenarioCondition).ToString()); 

        /// <summary>
        /// Last computed match; it stays null until IsMet first queries the target.
        /// </summary>
        private bool? _isMet;

        public IScenarioObject TargetObject { get; private set; }
        public IScenarioObjectState RequiredState { get; private set; }
        
        public bool Initialized => TargetObject != null && RequiredState != null;

        #region Tree Leafes (for tree implementing)

        public IConditionTreeNode Left { get { return null; } }
        public IConditionTreeNode Right{get { return null; } }
        #endregion
        
        public ScenarioCondition()
        {
            TargetObject = null;
            RequiredState = null;
        }

        public ScenarioCondition(IScenarioObject targetObject, IScenarioObjectState requiredState)
        {
            TargetObject = targetObject;
            RequiredState = requiredState;
        }
       
        /// <summary>
        ///  Съедает значение, устанавливая результат доступа в нуллабл
        /// </summary>
        /// <param name="relatedObj">Изменившийся объект сценария, если не NULL и класс уже инициализирован значением,
        /// то текущее состояние не опрашивается, т.к. условию уже соответствует измененный объект, если объект не
        /// передается, то значение не считывается</param>
        /// <returns></returns>
        public bool IsMet(IScenarioObject relatedObj)
        {
            // An uninitialized condition is always false and leaves the cached value unset.
            if (!Initialized) { return false; }

            _logger.Trace($"relatedObj: {relatedObj?.ToUiString()}, _isMet: {_isMet}, TargerObject: {TargetObject?.ToUiString()}");

            // The target is queried again when no changed object is given, on the first call, or
            // when the changed object equals the target. For example, with a cached true and some
            // other device passed in, true is returned without asking the target.
            if (relatedObj == null || !_isMet.HasValue || TargetObject.Equals(relatedObj))
                _isMet = TargetObject.StateMatchedWith(RequiredState);

            return _isMet.Value;
        }

        /// <summary>
        /// Подписывается к событию изменения состояния объекта
        /// </summary>
        /// <param name="handler">Делегат обработки события</param>
        public void SubscribeToObjectStateChanging(EventHandler handler)
        {
            if (!Initialized) { return; }
            // Adding the same handler twice makes it run twice; each call to
            // UnSubscribeEventHandlers removes one subscription.
            TargetObject.StateChanged += handler;
        }

        /// <summary>
        /// Убирает подписку с события изменения состояния объекта
        /// </summary>
        /// <param name="handler">Делегат обработки события</param>
        public void UnSubscribeEventHandlers(EventHandler handler)
        {
            if (!Initialized) { return; }
            TargetObject.StateChanged -= handler;
        }


        public string ToUiString()
        {
            // Missing parts render as "NULL", so an empty condition still produces text.
            string target = TargetObject == null ? "NULL" : TargetObject.ToUiString();
            string reqState = RequiredState == null ? "NULL" : RequiredState.ToUiString();

            var builder = new StringBuilder();
            builder.Append(target);
            builder.Append("_В СОСТОЯНИИ_");
            builder.Append(reqState);

            return builder.ToString();
        }

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();

            // Steps into the element. The target object comes first and then the required state,
            // matching WriteXml's order.
            reader.Read();

            TargetObject = SerializationHelper.ReadScenarioObject(reader);
            RequiredState = SerializationHelper.ReadScenarioState(reader);           

            // Consumes the closing tag of the condition element.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            SerializationHelper.WriteScenarioObject(writer,TargetObject);
            SerializationHelper.WriteScenarioState(writer, RequiredState);
        }

        #endregion
    }
}
