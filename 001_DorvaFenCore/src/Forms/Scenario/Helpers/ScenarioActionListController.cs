/*
 * Turns a flat collection of scenario actions into panels, one per distinct target object, and
 * flattens the panels' actions back into one list. Each group becomes a ScenarioActionList shown
 * through a panel built by the factory passed to the base controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Forms.Components;

namespace DorvaFen.Core.Forms.Scenario.Helpers
{
    internal class ScenarioActionListController : AssociationController<ScenarioActionList, ActionListForm>
    {
        public ScenarioActionListController(IWin32Window owner,
            Control.ControlCollection controls,
            ScenarioDataManager storage,
            Func<int, ScenarioActionList, AssociableLayoutPanel<ScenarioActionList>>
                createLayoutControlFunc = null
            ) : base(owner, controls, storage, createLayoutControlFunc)
        {
        }

        /// <summary>
        /// An empty or null collection returns before the factory check, so no exception is thrown
        /// and no change notification is raised. Any non-empty input needs CreateLayoutControlFunc
        /// to be set first.
        /// </summary>
        public void InitializeFromCollection(ICollection<ScenarioAction> collection)
        {
            if (collection == null || collection.Count == 0)
            {
                return;
            }

            if (CreateLayoutControlFunc == null)
            {
                throw new Exception("CreateLayoutControlFunc must be initialized first! Can't be null");
            }

            //Group action by its target
            collection.GroupBy(x => x.TargetObject).ToList().ForEach(group =>
            {
                var newList = new ScenarioActionList
                {
                    Actions = group.ToList()
                };

                // The current panel count becomes the new panel's index. Starting from no panels,
                // three target groups get indices 0, 1 and 2, in GroupBy's first-seen order.
                _panelCollection.Add(CreateLayoutControlFunc(_panelCollection.Count, newList));
            });

            OnControlCollectionChanged();
        }

        public List<ScenarioAction> GetListOfAssociatedElements()
        {
            var result = new List<ScenarioAction>();
            
            // Actions are appended panel by panel, so each panel's actions stay together in the
            // result.
            foreach (var scenarioActionListPanel in PanelCollection())
            {
                result.AddRange(scenarioActionListPanel.AssociatedElement.Actions);
            }

            return result;
        }
    }
}
