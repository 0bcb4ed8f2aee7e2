/*
 * Keeps one condition-parameter guid and its SimpleState panel in step with a combo box, while
 * several wrappers share one ExclusionDictionary so that each guid is chosen by at most one of
 * them. SelectGuid releases the old guid, builds a state and panel for the new one and excludes
 * it. The exclusion events then reach every subscribed wrapper, whose handlers remove or restore
 * that guid in their own cached list and rebind their combo box. OnDeleteButtonClick detaches all
 * handlers and returns the guid to the shared pool.
 */
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Forms.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Helpers.Scenario;

namespace DorvaFen.Core.Forms.Scenario.Helpers
{
    /// <summary>Wrapper of <see cref="ISimpleState"/> for correct work with SimpleState on Form.</summary>
    internal class SimpleStateWrapper
    {
        private readonly IScenarioObject _relatedObject;
        private string _selectedGuid;

        /// <summary>
        /// Built from the shared dictionary on first access only; after that, only OnGuidExcluded
        /// and OnGuidIncluded change it.
        /// </summary>
        private IDictionary<string, string> _cashedCondGuidsWithDescr;

        private ExclusionDictionary<string, ConditionParamProperty> ConditionParamsGuidsWithProps { get; }

        /// <summary>Available pairs of [GUID] - [ParamName]. Initialize only once and contains all unexcluded pairs.</summary>
        public IDictionary<string, string> ConditionParamsGuidsWithDescr =>
            _cashedCondGuidsWithDescr ?? (_cashedCondGuidsWithDescr = ConditionParamsGuidsWithProps
                .Select(x => new KeyValuePair<string, string>(x.Key, x.Value.GetString)).ToDictionary(x => x.Key, i => i.Value));


        /// <summary>Wrapped panel with SimpleState components.</summary>
        public AssociableLayoutPanel<ISimpleState> WrappedPanel { get; private set; }

        /// <summary>Container for <see cref="System.Windows.Forms.ComboBox"/> with all available condition parameters.</summary>
        public ComboBox GuidComboBox { get; }

        /// <summary>Current selected SimpleState. Can be null.</summary>
        public ISimpleState WrappedState => WrappedPanel.AssociatedElement;


        public SimpleStateWrapper(ExclusionDictionary<string, ConditionParamProperty> condParamsGuidsWithProps, IScenarioObject relatedObject,
            ISimpleState wrappedState = null, EventHandler valueChangedEventHandler = null)
        {
            _relatedObject = relatedObject;

            ConditionParamsGuidsWithProps = condParamsGuidsWithProps;
            ConditionParamsGuidsWithProps.KeyExluded += OnGuidExcluded;
            ConditionParamsGuidsWithProps.ExludedKeyRemoved += OnGuidIncluded;

            // Create ComboBox for Guid and fill with available params from ConditionParam
            GuidComboBox = ScenarioControlFactory.CreateComboBox(ConditionParamsGuidsWithDescr, "");

            // With no existing state, the first available guid is used, so the dictionary must
            // then have at least one entry.
            var selectedGuid = wrappedState?.Guid ?? ConditionParamsGuidsWithDescr.First().Key;

            SelectGuid(selectedGuid, wrappedState, valueChangedEventHandler);
        }

        /// <summary>Draw components on Form.</summary>
        public void OnPanelDraw(object sender, EventArgs args)
        {
            // Puts the combo box back on the wrapped guid before the handler is attached, so that
            // setting it does not trigger a reselection.
            if(_selectedGuid != (string)GuidComboBox.SelectedValue)
                GuidComboBox.SelectedValue = _selectedGuid;

            GuidComboBox.SelectionChangeCommitted += GuidSelectionChanged;
            WrappedPanel?.OnPanelDraw();
        }

        /// <summary>Create SimpleState by wrapped condition parameter guid.</summary>
        /// <param name="value">ConditionParam guid.</param>
        /// <param name="state">Some existed SimpleState</param>
        public void SelectGuid(string value, ISimpleState state = null, EventHandler valueChangedEventHandler = null)
        {
            if(!ConditionParamsGuidsWithProps.ContainsKey(value))
                return;

            // Releasing the previous guid first lets other wrappers offer it again once this one
            // moves to another guid.
            if(_selectedGuid != null)
                ConditionParamsGuidsWithProps.RemoveExcludedKey(_selectedGuid);

            // Assigned before ExcludeKey, because OnGuidExcluded skips the guid equal to
            // _selectedGuid, so this wrapper keeps its own choice in its list.
            _selectedGuid = value;

            WrappedPanel?.Controls.Clear();
            WrappedPanel?.Dispose();

            var localizedParamsPair = ConditionParamsGuidsWithProps.FirstOrDefault(p => p.Key == _selectedGuid).Value.LocalizedPropertyValues;

            var simpleState = state ?? CreateSimpleState(value);

            // The second argument is true only when the state was just created here, not passed
            // in.
            simpleState.SetMinMaxValue(_relatedObject, state == null);

            WrappedPanel = ScenarioControlFactory.CreateSimpleStateLayout(simpleState, localizedParamsPair, valueChangedEventHandler);

            ConditionParamsGuidsWithProps.ExcludeKey(value);
        }

        private void GuidSelectionChanged(object sender, EventArgs e)
        {
            // Selected value already is current wrapped
            if(GuidComboBox.SelectedValue == null || (string) GuidComboBox.SelectedValue == _selectedGuid) return;

            // The wrapper's panel lives in column 1, row 0 of the combo box's parent, so it is
            // swapped only when that parent is the expected container.
            if(!(GuidComboBox.Parent is AssociableLayoutPanel<SimpleStateWrapper> panelContainer)) return;

            panelContainer.Controls.Remove(WrappedPanel);

            SelectGuid((string) GuidComboBox.SelectedValue);
            panelContainer.Controls.Add(WrappedPanel, 1, 0);
            panelContainer.Refresh();

            WrappedPanel?.OnPanelDraw();
        }

        #region Exclude/Return guids

        /// <summary>
        /// Example: wrappers X and Y share guids A, B and C, and X holds A. When Y selects B, X
        /// removes B from its list and now offers only A and C.
        /// </summary>
        private void OnGuidExcluded(object sender, string guid)
        {
            if(guid == _selectedGuid) return;

            ConditionParamsGuidsWithDescr.Remove(guid);
            BindComboBoxToNewDataSource(ConditionParamsGuidsWithDescr);
        }

        private void OnGuidIncluded(object sender, string guid)
        {
            // Skips guids already listed, so a repeated release does not add the same key twice.
            if(ConditionParamsGuidsWithDescr.ContainsKey(guid)) return;

            var descr = ConditionParamsGuidsWithProps.FirstOrDefault(p => p.Key == guid).Value.GetString;

            ConditionParamsGuidsWithDescr.Add(guid, descr);

            BindComboBoxToNewDataSource(ConditionParamsGuidsWithDescr);
        }

        private void BindComboBoxToNewDataSource(IDictionary<string, string> data)
        {
            // Detached while the data source is replaced and the selection restored, so the
            // rebinding does not run a guid change.
            GuidComboBox.SelectedValueChanged -= GuidSelectionChanged;
            GuidComboBox.DataSource = new BindingSource(data, null);
            GuidComboBox.SelectedValue = _selectedGuid;
            GuidComboBox.SelectedValueChanged += GuidSelectionChanged;
        }

        #endregion

        private ISimpleState CreateSimpleState(string guid)
        {
            // Uses _selectedGuid, which SelectGuid has already set to guid, and maps the parameter
            // type to one of three state classes; any other type throws NotSupportedException.
            var ckeyType = ConditionParamsGuidsWithProps.FirstOrDefault(p => p.Key == _selectedGuid).Value.LocalizedParamType.Key;
            var conditionParam = ConditionParamsGuidsWithProps.FirstOrDefault(p => p.Key == _selectedGuid).Value.LocalizedParam.Key;

            switch(ckeyType)
            {
                case CondParamType.Value:
                    return new ValueSimpleState(guid, conditionParam);
                case CondParamType.Bounds:
                    return new BoundsSimpleState(guid, conditionParam);
                case CondParamType.Enum:
                    return new EnumSimpleState(guid, conditionParam);
                default:
                    throw new NotSupportedException($"Try create not supported type of SimpleState - {ckeyType}!");
            }
        }

        public void OnDeleteButtonClick(object sender, EventArgs e)
        {
            ((Control)sender).Click -= OnDeleteButtonClick;

            // Unsubscribing first stops this deleted wrapper from reacting to the release below.
            ConditionParamsGuidsWithProps.KeyExluded -= OnGuidExcluded;
            ConditionParamsGuidsWithProps.ExludedKeyRemoved -= OnGuidIncluded;

            GuidComboBox.SelectedValueChanged -= GuidSelectionChanged;

            WrappedPanel.Controls.Clear();
            WrappedPanel.Dispose();

            // If has no selected value
            if(_selectedGuid == null) return;

            // Gives the guid back to the shared pool, so the remaining wrappers list it again.
            ConditionParamsGuidsWithProps.RemoveExcludedKey(_selectedGuid);
        }
    }
}
