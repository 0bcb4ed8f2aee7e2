/*
 * Scenario state built from a collection of simple states. For display, each simple state's UI
 * text is followed by a semicolon. In XML the collection is a list of State elements handled by
 * SerializationHelper.
 */
using DorvaFen.Core.Interfaces.Scenario;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using System.Xml.Serialization;
using DorvaFen.Core.Classes.Helpers.Scenario;


namespace DorvaFen.Core.Classes.Scenario
{
    public class BasicState :  IScenarioObjectState
    {       

        #region Constructors

        /// <summary>
        /// Создает пустое состояние.
        /// </summary>
        public BasicState()
        {
            SimpleStates = new List<ISimpleState>();
        }

        public BasicState(ICollection<ISimpleState> states)
        {
            // Keeps the caller's collection object, so later changes made through either reference
            // are seen by both.
            SimpleStates = states;
        }

        #endregion

        #region Values

        /// <summary>
        /// Отдает ссылку на коллекцию простых состояний
        /// </summary>
        /// <returns></returns>
        public ICollection<ISimpleState> SimpleStates { get; private set; }
        #endregion

        #region IUiString

        public virtual string ToUiString()
        {
            var builder = new StringBuilder();
            // Two simple states rendering as "A" and "B" give "A;B;", with a trailing separator.
            // An empty collection gives an empty string.
            foreach (var state in SimpleStates)
            {
                builder.Append(state.ToUiString());
                builder.Append(";");
            }

            return builder.ToString();
        }

        #endregion

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Replaces SimpleStates with the newly read collection instead of filling the existing
            // one.
            SimpleStates = SerializationHelper.ReadCollection<ISimpleState>(reader,"State",false);
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            SerializationHelper.WriteCollection<ISimpleState>(writer, SimpleStates, "State", false);
        }

        #endregion
    }
}
