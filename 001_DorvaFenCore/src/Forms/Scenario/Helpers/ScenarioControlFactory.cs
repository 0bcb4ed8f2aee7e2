/*
 * Builds the WinForms controls for a scenario editor: table rows, nested enable/disable panels,
 * editors for simple condition states, and radio-button panels for choosing an execution parameter
 * type and its properties. Editors for simple states are wired lazily: each layout subscribes a
 * one-shot PanelDraw handler that copies the state's values into its controls, hooks change events
 * that write back into the state, then unsubscribes itself. Nested panels are navigated by row: a
 * radio button or checkbox enables the ManageableLayoutPanel sitting in its own row, and the Set*
 * helpers walk down those levels by name. The execution parameter panels hand back factory
 * delegates that build a new parameter instance from the current control values on demand.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorvaFen.Core.Attributes;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Interfaces.Services;
using ConditionParamProperty = DorvaFen.Core.Classes.Helpers.Scenario.ConditionParamProperty;

namespace DorvaFen.Core.Forms.Scenario.Helpers
{
	public static class ScenarioControlFactory
	{
		/// <summary>
		/// Shared by table rows and condition wrapper rows so both have the same fixed height.
		/// </summary>
		private const int DEFAULT_ROW_HEIGHT = 40;

		/// <summary>
		/// Column styles are appended in the order given, so the caller decides the number and
		/// widths of columns.
		/// </summary>
		public static AssociableLayoutPanel<T> CreateTableRowLayout<T>(T associatedElement, ICollection<ColumnStyle> columnStyles)
		{
			var panel = new AssociableLayoutPanel<T>(associatedElement)
			{
				RowCount = 1,
				Dock = DockStyle.Top,
				RowStyles = {new RowStyle(SizeType.Percent, 100)},
				CellBorderStyle = TableLayoutPanelCellBorderStyle.OutsetDouble,
				BackColor = SystemColors.ControlLightLight,
				Margin = new Padding(0, 0, 0, 0),
				Height = DEFAULT_ROW_HEIGHT
			};

			foreach (var columnStyle in columnStyles)
			{
				panel.ColumnStyles.Add(columnStyle);
			}

			return panel;
		}

		/// <summary>
		/// Two auto-sized columns, label or selector on the left and content on the right, with
		/// rows added as AddControlsToPanel is called.
		/// </summary>
		public static ManageableLayoutPanel CreateManageableLayoutPanel() => new ManageableLayoutPanel
		{
			AutoSize = true,
			AutoSizeMode = AutoSizeMode.GrowAndShrink,
			ColumnCount = 2,
			RowCount = 0,
			Dock = DockStyle.Fill,
			ColumnStyles = {new ColumnStyle(SizeType.AutoSize), new ColumnStyle(SizeType.AutoSize)},
			BackColor = SystemColors.ControlLight,
			CellBorderStyle = TableLayoutPanelCellBorderStyle.Inset,
			Margin = new Padding(0, 0, 0, 0),
			GrowStyle = TableLayoutPanelGrowStyle.AddRows
		};

		/// <summary>
		/// Picks the editor layout by state.ParamType; the concrete state must match that type,
		/// because the 'as' cast passes null on a mismatch. The dataSource is needed for Value and
		/// Enum states and ignored for Bounds.
		/// </summary>
		internal static AssociableLayoutPanel<ISimpleState> CreateSimpleStateLayout(ISimpleState state,
			IDictionary<CondParamValue, string> dataSource = null, EventHandler valueChangedEventHandler = null)
		{
			if (state == null)
			{
				throw new NullReferenceException("SimpleState can't be null on layout creation state!");
			}

			switch (state.ParamType)
			{
				case CondParamType.Value:
					return CreateValueLayout(state as ValueSimpleState, dataSource, valueChangedEventHandler);
				case CondParamType.Bounds:
					return CreateBoundLayout(state as BoundsSimpleState, valueChangedEventHandler);
				case CondParamType.Enum:
					return CreateEnumLayout(state as EnumSimpleState, dataSource, valueChangedEventHandler);
				default:
					throw new NotSupportedException();

			}
		}

		/// <summary>
		/// A single full-width combo box for choosing a value from dataSource; values are loaded
		/// and events hooked on the first PanelDraw, not here.
		/// </summary>
		private static AssociableLayoutPanel<ISimpleState> CreateEnumLayout(EnumSimpleState state,
			IDictionary<CondParamValue, string> dataSource, EventHandler valueChangedEventHandler = null)
		{
			var cbc = CreateComboBox(dataSource, string.Empty, CondParamValue.Active);

			var panel = new AssociableLayoutPanel<ISimpleState>(state)
			{
				ColumnCount = 1,
				RowCount = 1,
				Dock = DockStyle.Fill,
				ColumnStyles = {new ColumnStyle(SizeType.Percent, 100)},
				RowStyles = {new RowStyle(SizeType.Percent, 100)},
				BackColor = SystemColors.ControlLight,
				Margin = new Padding(0, 0, 0, 0),
				Controls = {cbc}
			};

			// Declared as null first so the lambda can refer to itself and remove itself from
			// PanelDraw after the first run.
			EventHandler onPanelDraw = null;
			onPanelDraw = (sender, e) =>
			{
				// An unset ParamValue takes the first key of dataSource, so dataSource needs at
				// least one entry whenever ParamValue is null.
				state.ParamValue = state.ParamValue ?? dataSource.First().Key;

				// The selection is set before the change handlers are attached, so loading the
				// initial value neither writes back nor raises valueChangedEventHandler.
				cbc.SelectedValue = state.ParamValue;
				cbc.SelectedValueChanged += (o, args) => state.ParamValue = (CondParamValue) cbc.SelectedValue;

				cbc.SelectedIndexChanged += valueChangedEventHandler;
				// Unsubscribing keeps later draws from attaching the handlers again, which would
				// make each change fire several times.
				panel.PanelDraw -= onPanelDraw;
			};
			panel.PanelDraw += onPanelDraw;

			return panel;
		}

		/// <summary>
		/// Two numeric editors side by side, the left and right bound of the range, both limited to
		/// state.Min..state.Max.
		/// </summary>
		private static AssociableLayoutPanel<ISimpleState> CreateBoundLayout(BoundsSimpleState state,
			EventHandler valueChangedEventHandler = null)
		{
			var nudcLeft = CreateNumericUpDown(0);

			var nudcRight = CreateNumericUpDown(0);

			var panel = new AssociableLayoutPanel<ISimpleState>(state)
			{
				ColumnCount = 2,
				RowCount = 1,
				Dock = DockStyle.Fill,
				ColumnStyles = {new ColumnStyle(SizeType.Percent, 50f), new ColumnStyle(SizeType.Percent, 50f)},
				RowStyles = {new RowStyle(SizeType.Percent, 100f)},
				BackColor = SystemColors.ControlLight,
				Margin = new Padding(0, 0, 0, 0),
				Controls = {nudcLeft, nudcRight}
			};

			EventHandler onPanelDraw = null;
			onPanelDraw = (sender, e) =>
			{
				// Minimum and Maximum are set before Value because NumericUpDown rejects a Value
				// outside its current range; with state.Min 0, Max 100 and Left 50, setting Value
				// first against the default 0..100 works, but a Left of 150 would throw unless
				// Maximum were already raised.
				nudcLeft.Minimum = state.Min;
				nudcLeft.Maximum = state.Max;
				nudcLeft.Value = state.Left;
				// The write-back handler is attached before the caller's handler, so the state
				// already holds the new value when valueChangedEventHandler runs.
				nudcLeft.ValueChanged += (o, args) => state.Left = nudcLeft.Value;
				nudcLeft.ValueChanged += valueChangedEventHandler;

				nudcRight.Minimum = state.Min;
				nudcRight.Maximum = state.Max;
				nudcRight.Value = state.Right;
				nudcRight.ValueChanged += (o, args) => state.Right = nudcRight.Value;
				nudcRight.ValueChanged += valueChangedEventHandler;

				panel.PanelDraw -= onPanelDraw;
			};
			panel.PanelDraw += onPanelDraw;

			return panel;
		}

		/// <summary>
		/// Combines the Enum style selector and the Bounds style numeric editor: a combo box for
		/// ParamValue in the left half and a number for Value in the right half.
		/// </summary>
		private static AssociableLayoutPanel<ISimpleState> CreateValueLayout(ValueSimpleState state,
			IDictionary<CondParamValue, string> dataSource,
			EventHandler valueChangedEventHandler = null)
		{
			var cbc = CreateComboBox(dataSource, string.Empty, CondParamValue.Active);

			var nudc = CreateNumericUpDown(0);

			var panel = new AssociableLayoutPanel<ISimpleState>(state)
			{
				ColumnCount = 2,
				RowCount = 1,
				Dock = DockStyle.Fill,
				ColumnStyles = {new ColumnStyle(SizeType.Percent, 50f), new ColumnStyle(SizeType.Percent, 50f)},
				RowStyles = {new RowStyle(SizeType.Percent, 100f)},
				BackColor = SystemColors.ControlLight,
				Margin = new Padding(0, 0, 0, 0),
				Controls = {cbc, nudc}
			};

			EventHandler onPanelDraw = null;
			onPanelDraw = (sender, e) =>
			{
				// Same default as the enum layout: the first dataSource key is used when
				// ParamValue is null.
				state.ParamValue = state.ParamValue ?? dataSource.First().Key;

				cbc.SelectedValue = state.ParamValue;
				cbc.SelectedValueChanged += (o, args) => state.ParamValue = (CondParamValue) cbc.SelectedValue;

				cbc.SelectedIndexChanged += valueChangedEventHandler;

				// Range first, then Value, for the same reason as in the bounds layout.
				nudc.Minimum = state.Min;
				nudc.Maximum = state.Max;
				nudc.Value = state.Value;
				nudc.ValueChanged += (o, args) => state.Value = nudc.Value;
				nudc.ValueChanged += valueChangedEventHandler;

				panel.PanelDraw -= onPanelDraw;
			};
			panel.PanelDraw += onPanelDraw;

			return panel;
		}

		/// <summary>
		/// Creates one removable condition row: a combo box choosing the condition parameter, the
		/// wrapped editor for it, and a fixed 35-pixel delete button. The SimpleStateWrapper owns
		/// the combo box and wrapped panel and reacts to draws and deletions itself.
		/// </summary>
		internal static AssociableLayoutPanel<SimpleStateWrapper> CreateSimpleConditionWrapper(ExclusionDictionary<string, ConditionParamProperty> condParamsGuidsWithProps, 
			IScenarioObject relatedObject, EventHandler onDeleteButtonClick, ISimpleState wrappedState = null, 
			EventHandler valueChangedEventHandler = null)
		{
			var wrapper = new SimpleStateWrapper(condParamsGuidsWithProps, relatedObject, wrappedState, valueChangedEventHandler);

			var panel = new AssociableLayoutPanel<SimpleStateWrapper>(wrapper)
			{
				ColumnCount = 3,
				RowCount = 1,
				Dock = DockStyle.Top,
				ColumnStyles = {new ColumnStyle(SizeType.Percent, 40), new ColumnStyle(SizeType.Percent, 60), new ColumnStyle(SizeType.Absolute, 35)},
				RowStyles = {new RowStyle(SizeType.Percent, 100)},
				CellBorderStyle = TableLayoutPanelCellBorderStyle.OutsetDouble,
				BackColor = SystemColors.ControlLight,
				Margin = new Padding(0, 0, 0, 0),
				Height = DEFAULT_ROW_HEIGHT
			};

			// The wrapper gets its own draw callback; it stays subscribed here, unlike the
			// one-shot handlers of the state layouts.
			panel.PanelDraw += wrapper.OnPanelDraw;

			// SelectionChangeCommitted is raised for user choices, not for programmatic selection,
			// so filling the combo box does not report a change.
			wrapper.GuidComboBox.SelectionChangeCommitted += valueChangedEventHandler;

			var deleteButton = CreateControlButton("X", true);
			// The wrapper's handler is subscribed first, so it runs before the caller's
			// onDeleteButtonClick.
			deleteButton.Click += wrapper.OnDeleteButtonClick;
			deleteButton.Click += onDeleteButtonClick;

			// Order sets the columns: selector in column 0, wrapped editor in column 1, delete
			// button in column 2.
			panel.Controls.AddRange(new Control[] { wrapper.GuidComboBox, wrapper.WrappedPanel, deleteButton });

			return panel;
		}

		/// <summary>
		/// Adds one auto-sized row and places the two controls in its columns 0 and 1.
		/// </summary>
		public static void AddControlsToPanel(TableLayoutPanel panel, Control firstControl, Control secondControl)
		{
			// RowStyles.Add returns the new style's index, which becomes both RowCount and the
			// target row; on an empty panel the first call uses row 0, the next row 1, and so on,
			// so each pair lands in the row of its own style.
			panel.RowCount = panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			panel.Controls.Add(firstControl, 0, panel.RowCount);
			panel.Controls.Add(secondControl, 1, panel.RowCount);
		}

		/// <summary>
		/// Handler for radio buttons in a panel built by AddControlsToPanel: enables the content
		/// panel in the clicked button's row and disables the others.
		/// </summary>
		public static EventHandler GenerateEnabledEventHandlerOnRadioButtonChange(TableLayoutPanel panel, EventHandler panelEnabledEventHandler = null)
			=> (sender, e) =>
			{
				// Ignores senders that are not radio buttons or are unchecked.
				if (!(sender is RadioButton rb) || !rb.Checked) return;

				SetActivePanelControlsFromRadioButtonState(panel, rb, panelEnabledEventHandler);
			};

		/// <summary>
		/// Unlike the radio version, this acts on both checking and unchecking, turning the row's
		/// panel on or off to match.
		/// </summary>
		public static EventHandler GenerateEnabledEventHandlerOnCheckBoxChange(TableLayoutPanel panel, EventHandler panelEnabledEventHandler = null)
			=> (sender, e) =>
			{
				if (sender is CheckBox cb)
					SetControlsStateFromCheckBox(panel, cb, panelEnabledEventHandler);
			};

		/// <summary>
		/// Walks down nested panels one level per name: checks the matching radio button at the
		/// current level, enables its row's panel, then continues inside that panel with the
		/// remaining names. For names ["A", "B"], A is checked at the top level and B inside A's
		/// panel.
		/// </summary>
		public static void SetEnabledRadioButtons(TableLayoutPanel panel, IEnumerable<string> radioButtonNames)
		{
			// The loop stops on an empty panel, when names run out, when no radio button is found,
			// or when the chosen row has no manageable panel.
			while (true)
			{
				if (panel.Controls.Count == 0) return;

				var children = panel.Controls.Cast<Control>() as Control[] ?? panel.Controls.Cast<Control>().ToArray();

				var namesArray = radioButtonNames as string[] ?? radioButtonNames.ToArray();
				if (namesArray.Length == 0) return;

				var currentRbName = namesArray.FirstOrDefault();
				var leftoverRbNames = namesArray.Skip(1);

				// A name not found at this level falls back to the first radio button there, so
				// the walk still descends through a default branch.
				var foundedRadioButton = (children.FirstOrDefault(c => c.Name == currentRbName) as RadioButton)
				                         ?? (children.FirstOrDefault(c => c is RadioButton) as RadioButton);

				if (foundedRadioButton == null) return;

				foundedRadioButton.Checked = true;

				var activePanel = SetActivePanelControlsFromRadioButtonState(panel, foundedRadioButton);

				if (activePanel == null) return;

				panel = activePanel;
				radioButtonNames = leftoverRbNames;
			}
		}

		/// <summary>
		/// Works like SetEnabledRadioButtons but prefers checkboxes at each level, using the same
		/// name-then-first-of-kind lookup.
		/// </summary>
		public static void SetCheckedCheckBoxes(TableLayoutPanel panel, IEnumerable<string> checkBoxNames)
		{
			while (true)
			{
				if (panel.Controls.Count == 0) return;

				var children = panel.Controls.Cast<Control>() as Control[] ?? panel.Controls.Cast<Control>().ToArray();

				var checkBoxNamesArray = checkBoxNames as string[] ?? checkBoxNames.ToArray();
				if (checkBoxNamesArray.Length == 0) return;

				TableLayoutPanel testPanel = null;

				var currentCbName = checkBoxNamesArray.FirstOrDefault();
				var leftoverCbNames = checkBoxNamesArray.Skip(1);

				var foundedCheckBox = (children.FirstOrDefault(c => c.Name == currentCbName) as CheckBox)
				                      ?? (children.FirstOrDefault(c => c is CheckBox) as CheckBox);

				// A level without any checkbox is handled as a radio group: a radio button is
				// chosen by the same rule and its row's panel is activated.
				if (foundedCheckBox == null)
				{
					var foundedRadioButton = (children.FirstOrDefault(c => c.Name == currentCbName) as RadioButton)
					                         ?? (children.FirstOrDefault(c => c is RadioButton) as RadioButton);

					if (foundedRadioButton == null) return;

					foundedRadioButton.Checked = true;

					testPanel = SetActivePanelControlsFromRadioButtonState(panel, foundedRadioButton);
				}
				else
				{
					// Checking the box before reading its state makes the row's panel come out
					// enabled.
					foundedCheckBox.Checked = true;

					testPanel = SetControlsStateFromCheckBox(panel, foundedCheckBox);

					checkBoxNames = leftoverCbNames;
				}

				if (testPanel == null) return;

				panel = testPanel;
			}
		}

		/// <summary>
		/// Rows match by TableLayoutPanel row index: only the manageable panel in the button's row
		/// is enabled, every other manageable panel is disabled. Returns the enabled panel, or null
		/// if that row has none.
		/// </summary>
		private static TableLayoutPanel SetActivePanelControlsFromRadioButtonState(TableLayoutPanel panel, RadioButton rb,
			EventHandler panelEnabledHandler = null)
		{
			TableLayoutPanel activePanel = null;
			var radioButtonRow = panel.GetRow(rb);

			foreach (var child in panel.Controls)
			{
				var manageablePanel = child as ManageableLayoutPanel;

				if (manageablePanel == null) continue;

				manageablePanel.PanelEnabled = panel.GetRow(manageablePanel) == radioButtonRow;

				if (!manageablePanel.PanelEnabled) continue;

				activePanel = manageablePanel;
				// The handler is raised only for the panel that became enabled.
				panelEnabledHandler?.Invoke(manageablePanel, EventArgs.Empty);
			}

			return activePanel;
		}

		/// <summary>
		/// Only the manageable panel in the checkbox's row is touched; its enabled state follows
		/// cb.Checked and it is returned whether it was enabled or disabled.
		/// </summary>
		private static TableLayoutPanel SetControlsStateFromCheckBox(TableLayoutPanel panel, CheckBox cb,
			EventHandler panelEnabledHandler = null)
		{
			TableLayoutPanel activePanel = null;
			var checkBoxRow = panel.GetRow(cb);

			foreach (var child in panel.Controls)
			{
				var manageablePanel = child as ManageableLayoutPanel;

				if (manageablePanel == null || panel.GetRow(manageablePanel) != checkBoxRow) continue;

				manageablePanel.PanelEnabled = cb.Checked;
				activePanel = manageablePanel;
				panelEnabledHandler?.Invoke(manageablePanel, EventArgs.Empty);
			}

			return activePanel;
		}

		/// <summary>
		/// Builds one radio row per supported parameter type, each with a disabled properties panel
		/// beside it, and returns through getActiveParamFunc a delegate that builds a parameter
		/// from whichever radio button is checked. Every type must implement IExecutionParameter or
		/// an exception lists the given type names.
		/// </summary>
		public static ManageableLayoutPanel CreateExecutionParametersPanel(IEnumerable<Type> supportedExecutionParameters,
			IExecutionParameter existingParameter,
			EventHandler onParameterChangedEventHandler,
			out Func<IExecutionParameter> getActiveParamFunc)
		{
			var supportedParams = supportedExecutionParameters as Type[] ?? supportedExecutionParameters.ToArray();
			if (supportedParams.Any(t => !typeof(IExecutionParameter).IsAssignableFrom(t)))
				throw new Exception($"That array contain types that not implements {typeof(IExecutionParameter).Name}:" +
				                    $"{supportedParams.Select(t => t.Name).Aggregate((t1, t2) => t1 + ";" + t2)}");

			var panel = CreateManageableLayoutPanel();

			var parametersOnChangedHandler = GenerateEnabledEventHandlerOnRadioButtonChange(panel, onParameterChangedEventHandler);

			var executionParametersDict = new Dictionary<RadioButton, Func<IExecutionParameter>>();

			foreach (var executionParameter in supportedParams)
			{
				// The caption is the type's LocalNameAttribute name if present, otherwise its
				// short name; the full type name becomes the control Name, so
				// SetEnabledRadioButtons can select it by that name.
				var rb = CreateRadioButton(
					((executionParameter.GetCustomAttributes(false).FirstOrDefault(t => t is LocalNameAttribute) as LocalNameAttribute)
					?.Name) ?? executionParameter.Name, executionParameter.FullName, false);

				rb.Click += parametersOnChangedHandler;


				// The existing parameter feeds only the panel of its exact runtime type; the other
				// panels start from default values.
				var parameter = existingParameter?.GetType() == executionParameter ? existingParameter : null;

				var parametersPanel = CreateExecutionParameterPropertiesPanel(executionParameter,
					parameter, onParameterChangedEventHandler, out var parameterFunc);

				executionParametersDict.Add(rb, parameterFunc);

				AddControlsToPanel(panel, rb, parametersPanel);
			}

			// With no radio button checked, FirstOrDefault returns a default pair with a null Key
			// and an exception is thrown.
			getActiveParamFunc = () =>
			{
				var activeParameter = executionParametersDict.FirstOrDefault(t => t.Key.Checked);

				if (activeParameter.Key == null || activeParameter.Value == null)
					throw new Exception("Can't find active execution parameter!");

				return activeParameter.Value();
			};

			return panel;
		}
		
		/// <summary>
		/// Lists each property marked with DisplayValueAttribute as a name label and an editor, and
		/// returns a delegate that builds the parameter from them.
		/// </summary>
		private static ManageableLayoutPanel CreateExecutionParameterPropertiesPanel(Type paramType,
			IExecutionParameter existingParameter,
			EventHandler onParameterChangedEventHandler,
			out Func<IExecutionParameter> getParamFunc)
		{
			var propertiesWithDisplayInfoAttribute = paramType.GetProperties().Where(p =>
				p.GetCustomAttribute(typeof(DisplayValueAttribute), false) is DisplayValueAttribute);
			var panel = CreateManageableLayoutPanel();
			var executionPropertiesDict = new Dictionary<PropertyInfo, Func<object>>();

			foreach (var propertyWithAttribute in propertiesWithDisplayInfoAttribute)
			{
				var nameLabel = CreateLabel(((propertyWithAttribute.GetCustomAttributes(false)
					.FirstOrDefault(t => t is LocalNameAttribute) as LocalNameAttribute)?.Name) ?? propertyWithAttribute.Name,
					string.Empty, false, false);

				var valueControl = CreateExcecutionParameterPropertyControl(propertyWithAttribute,
					existingParameter, onParameterChangedEventHandler, out var getValueFunc);

				executionPropertiesDict.Add(propertyWithAttribute, getValueFunc);

				AddControlsToPanel(panel, nameLabel, valueControl);
			}

			getParamFunc = () =>
			{
				// A fresh instance is created on every call, so paramType needs a public
				// parameterless constructor; edits to the existing parameter are never written
				// into it.
				var resultParam = Activator.CreateInstance(paramType);

				foreach (var execParamProp in executionPropertiesDict)
				{
					var prop = execParamProp.Key;

					if (execParamProp.Value == null)
						throw new Exception("GetValue function not set for property: " + execParamProp.Key.Name);

					var value = execParamProp.Value();

					prop.SetValue(resultParam, value);
				}

				// The cast succeeds because CreateExecutionParametersPanel has already checked
				// that every type implements IExecutionParameter.
				return resultParam as IExecutionParameter;
			};

			return panel;
		}

		/// <summary>
		/// Chooses the editor from the attribute's ValueType; only Boolean is handled and any other
		/// value throws NotImplementedException.
		/// </summary>
		private static Control CreateExcecutionParameterPropertyControl(PropertyInfo info, IExecutionParameter existingParameter, 
			EventHandler onPropertyChangedEventHandler, out Func<object> getValueFunc)
		{
			if (!(info.GetCustomAttribute(typeof(DisplayValueAttribute), false) is DisplayValueAttribute attribute))
				throw new Exception("Can't find DisplayAttribute on field with name: " + info.Name);

			var propType = info.PropertyType;

			// The starting value comes from the existing parameter, or is the type's default: zero
			// or false for value types, null for reference types.
			var defaultValue = existingParameter != null
				? info.GetValue(existingParameter)
				: (propType.IsValueType ? Activator.CreateInstance(propType) : null);

			switch (attribute.ValueType)
			{
				case ParameterValueType.Boolean:

					var yesNoDictionary = new Dictionary<bool, string> { { true, "Вкл." }, { false, "Выкл." } };

					// A null starting value is shown as false.
					var existingBoolValue = defaultValue != null && (bool) defaultValue;

					var cb = CreateComboBox(yesNoDictionary, string.Empty, existingBoolValue, false);
					cb.SelectedValueChanged += onPropertyChangedEventHandler;

					// If nothing is selected, the starting value is returned, so the property
					// always gets a bool.
					getValueFunc = () => cb.SelectedValue ?? existingBoolValue;

					return cb;
				default:
					throw new NotImplementedException($"Handler for this type of param not implemented yet! Type:{attribute.ValueType}");

			}
		}

		public static RadioButton CreateRadioButton(string labelText, string name = "", bool enable = true) => new RadioButton
		{
			AutoSize = true,
			Enabled = enable,
			BackColor = SystemColors.ControlLight,
			Dock = DockStyle.Fill,
			FlatStyle = FlatStyle.Flat,
			Location = new Point(3, 0),
			Text = labelText,
			UseVisualStyleBackColor = false,
			Name = name
		};

		public static Button CreateControlButton(string labelText, bool isButtonFilling = false) => new Button
		{
			AutoSize = true,
			BackColor = SystemColors.ControlLight,
			Dock = isButtonFilling ? DockStyle.Fill : DockStyle.Top,
			FlatStyle = FlatStyle.Flat,
			Location = new Point(3, 0),
			Size = new Size(154, 30),
			Text = labelText,
			UseVisualStyleBackColor = false
		};

		/// <summary>
		/// Text starting with one fixed marker or ending with another is drawn in red; all other
		/// text is black.
		/// </summary>
		public static Label CreateLabel(string labelText, string name, bool isTextImportant, bool enabled = true) => new Label
		{
			AutoSize = true,
			Enabled = enabled,
			Name = name,
			Text = labelText,
			Dock = DockStyle.Fill,
			Font =
				new Font("Microsoft Sans Serif", 8,
					isTextImportant ? FontStyle.Bold : FontStyle.Regular,
					GraphicsUnit.Point, ((byte) (204))),
			TextAlign = ContentAlignment.MiddleCenter,
			ForeColor = (labelText.StartsWith("НЕДОСТУПНО") || labelText.EndsWith(" _(отключен)")) ? Color.Red : Color.Black
		};

		/// <summary>
		/// A null dataSource gives an empty combo box. Otherwise items are bound as key/value
		/// pairs, showing Value and returning Key, and setValue picks the first selected item.
		/// </summary>
		public static ComboBox CreateComboBox<TKey, TValue>(IDictionary<TKey, TValue> dataSource = null, string name = "", TKey setValue = default(TKey), 
			bool enabled = true)
		{
			var cb = new ComboBox
			{
				Enabled = enabled,
				AutoSize = true,
				Dock = DockStyle.Fill,
				DropDownStyle = ComboBoxStyle.DropDownList,
				FlatStyle = FlatStyle.Flat,
				Name = name,
				Size = new Size(154, 35)
			};

			if (dataSource == null) return cb;

			var dataSourceBindingSource = new BindingSource(dataSource, null);
			// A key not in the dictionary falls back to position 0, so a two-item source with an
			// unknown setValue shows its first item.
			var index = dataSource.Keys.ToList().IndexOf(setValue);
			dataSourceBindingSource.Position = index == -1 ? 0 : index;

			cb.ValueMember = "Key";
			cb.DisplayMember = "Value";
			// Position is set on the BindingSource before binding, so the combo box starts on that
			// item.
			cb.DataSource = dataSourceBindingSource;

			return cb;
		}

		public static NumericUpDown CreateNumericUpDown(int initValue, string name = "") => new NumericUpDown
		{
			AutoSize = true,
			Dock = DockStyle.Fill,
			Cursor = Cursors.IBeam,
			DecimalPlaces = 0,
			Name = name
		};

		public static CheckBox CreateCheckBox(bool initValue, string labelText, string name = "", bool enabled = true) => new CheckBox
		{
			AutoSize = true,
			Checked = initValue,
			Dock = DockStyle.Fill,
			Enabled = enabled,
			FlatStyle = FlatStyle.Flat,
			Name = name,
			Text = labelText,
			TextAlign = ContentAlignment.MiddleLeft
		};
	}
}
