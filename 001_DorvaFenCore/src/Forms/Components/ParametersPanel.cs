/*
 * Builds a WinForms editor for any object by reading its public properties through reflection and
 * laying out one labelled input per property marked with DisplayValueAttribute. Each property
 * whose visibility flags match the panel's filter gets an editor chosen by its ParameterValueType
 * and DisplayStrategy. Most editors write changes straight back to the associated object through
 * PropertyInfo.SetValue on every change event. An optional button spanning the grid raises
 * SetDefaultParametersRequested. ToggleButton is a separate CheckBox shown as a flat button that
 * gets a sunken border while checked.
 */
using System;
using System.Drawing;
using DorvaFen.Core.Attributes;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Helpers;

namespace DorvaFen.Core.Forms.Components
{
    public class ParametersPanel<T> : AssociableLayoutPanel<T>
    {
        protected readonly string _guid;
        protected readonly ParameterVisibility _visibility;

        public event EventHandler SetDefaultParametersRequested;

        /// <summary>
        /// Sets the non-public Control.DoubleBuffered property through reflection, so it works on
        /// controls created here whose protected property cannot be set from outside. It does
        /// nothing in a Terminal Services session.
        /// </summary>
        public static void SetDoubleBuffered(Control c)
        {
            if (SystemInformation.TerminalServerSession)
                return;

            typeof(Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(c, true, null);
        }

        public ParametersPanel(T associate, ParameterVisibility visibility, string guid = null,
                               bool createDefaultsButton = true) : base(associate)
        {            
            
            DoubleBuffered = true;
            ColumnCount = 0;
            RowCount = 0;
            Margin = new Padding(0);
            // _visibility must be assigned before CreateParametersControls runs, because
            // CreateControlForProperty filters every property against it.
            _visibility = visibility;
            _guid = guid;
            // Because this virtual call runs inside the base constructor, an override executes
            // before any derived constructor body, so it cannot rely on fields that a subclass
            // sets there.
            CreateParametersControls(createDefaultsButton);
        }

        protected virtual void CreateParametersControls(bool createDefaultsButton)
        {
            var properties = AssociatedElement.GetType().GetProperties();
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));

            int i = 0;
            int rowIndex = -1;

            // Placement rule: i counts placed controls and i % 2 picks column 0 or 1, and a new
            // auto-sized row starts whenever column 0 is used. Example: int A, filename F, int B.
            // A takes column 0 of row 0. F computes column 1, is forced to column 0 with a span of
            // 2 and opens row 1. The reset leaves i at 0, so B opens row 2.
            foreach (var property in properties.OrderBy(x => x.SerializableOrder() ))
            {
                var dva = property.GetCustomAttribute<DisplayValueAttribute>();
                var control = CreateControlForProperty(property, dva);

                if (control == null)
                    continue;

                Controls.Add(control);
                int columnIndex = i++ % 2;

                // In the base implementation dva cannot be null here, because
                // CreateControlForProperty returns null, and the loop skips, when the attribute is
                // missing.
                if (dva.ValueType == ParameterValueType.ServicesList || dva.ValueType == ParameterValueType.Filename)
                {
                    columnIndex = 0;
                    // Resetting i makes the control after a full-width one start a fresh row
                    // instead of landing in column 1 beside it.
                    i = 0;
                    SetColumnSpan(control, 2);
                }

                if (columnIndex == 0)
                    rowIndex = RowStyles.Add(new RowStyle(SizeType.AutoSize));

                SetColumn(control, columnIndex);
                SetRow(control, rowIndex);
            }

            if (createDefaultsButton)
            {
                // The defaults button always gets its own row after all property rows and spans
                // both columns.
                rowIndex = RowStyles.Add(new RowStyle(SizeType.AutoSize));

                var defaultsButton = new Button
                {
                    Text = "По-умолчанию",
                    Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
                };

                defaultsButton.Click += SetDefaultButtonClicked;

                SetColumnSpan(defaultsButton, 2);
                SetColumn(defaultsButton, 0);
                SetRow(defaultsButton, rowIndex);
                Controls.Add(defaultsButton);
            }
        }


        protected virtual Control CreateControlForProperty(PropertyInfo property, DisplayValueAttribute dva)
        {
            // Visibility is a flags test: the property is shown when it shares at least one bit
            // with the panel's filter.
            if (dva == null || (dva.Visibility & _visibility) == 0)
                return null;

            // First throws when the property has no LocalNameAttribute for
            // ConfigurationManager.CurrentSystemLocale, so every displayed property needs a name
            // for the current locale.
            var lna = property.GetCustomAttributes<LocalNameAttribute>()
                              .First(x => x.Locale == ConfigurationManager.CurrentSystemLocale);

            var panel = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoSize = true,
                Margin = new Padding(0),
            };
            
            SetDoubleBuffered(panel);

            var label = CreateLabel(lna);

            Control cntrl = null;

            switch (dva.ValueType)
            {
                case ParameterValueType.Integer:
                    cntrl = CreateControlForIntProperty(property, dva.Strategy);
                    break;
                case ParameterValueType.String:
                    cntrl = CreateControlForStringProperty(property, dva.Strategy);
                    break;
                case ParameterValueType.ServicesList:
                    cntrl = CreateControlForServicesList(property, dva.Strategy);
                    break;
                case ParameterValueType.Float:
                    cntrl = CreateControlForFloatProperty(property, dva.Strategy);
                    break;
                case ParameterValueType.Filename:
                    cntrl = CreateControlForFilenameProperty(property, dva.Strategy);
                    break;
                case ParameterValueType.Boolean:
                    cntrl = CreateControlForBooleanProperty(property, dva.Strategy);
                    break;
                default:
                    return null;
            }

            // A type or strategy with no editor yields null, so the property is dropped from the
            // grid, together with the wrapper panel and label already built for it.
            if (cntrl == null)
                return null;

            panel.Controls.Add(label);
            panel.Controls.Add(cntrl);

            // One full-width column with two auto-sized rows stacks the label above its editor.
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            panel.SetColumn(label, 0);
            panel.SetColumn(cntrl, 0);

            panel.SetRow(label, 0);
            panel.SetRow(cntrl, 1);

            cntrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            
            return panel;
        }

        protected virtual Label CreateLabel(LocalNameAttribute lna)
        {
            return new Label
            {
                Text = lna.Name,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Margin = new Padding(3),
                AutoSize = true
            };
        }

        protected virtual Control CreateControlForStringProperty(PropertyInfo property, DisplayStrategy displayStrategy)
        {
            switch (displayStrategy)
            {
                case DisplayStrategy.Standard:
                    var stringBox = new TextBox
                    {
                        Anchor = AnchorStyles.Left | AnchorStyles.Right,
                        Text = Convert.ToString(property.GetValue(AssociatedElement))
                    };

                    // The property is updated on every keystroke, not when focus leaves the box.
                    stringBox.TextChanged += (o, e) => property.SetValue(AssociatedElement, stringBox.Text);
                    return stringBox;

                default:
                    return null;
            }
        }

        protected virtual Control CreateControlForIntProperty(PropertyInfo property, DisplayStrategy displayStrategy)
        {
            ValueRangeAttribute vra;
            NumericUpDown spinner;
            ComboBox dropDown;

            switch (displayStrategy)
            {
                case DisplayStrategy.Standard:
                    // Without a ValueRangeAttribute the spinner allows 1 to 100.
                    vra = property.GetCustomAttribute<ValueRangeAttribute>();

                    spinner = new NumericUpDown
                    {
                        Anchor = AnchorStyles.Left | AnchorStyles.Right,
                        Minimum = (decimal) (vra?.Minimum ?? 1),
                        Maximum = (decimal) (vra?.Maximum ?? 100),
                    };

                    // Value is assigned after Minimum and Maximum so that it is checked against
                    // the final range. NumericUpDown throws if the stored number lies outside that
                    // range. The cast requires the property to hold a boxed int.
                    spinner.Value = (int) property.GetValue(AssociatedElement);
                    spinner.ValueChanged += (o, e) => property.SetValue(AssociatedElement, (int) spinner.Value);                    
                    return spinner;

                case DisplayStrategy.ToDropDown:
                    if (!property.PropertyType.IsEnum)
                        return null;

                    dropDown = new ComboBox
                    {
                        Anchor = AnchorStyles.Left | AnchorStyles.Right,
                        DropDownStyle = ComboBoxStyle.DropDownList
                    };
                    
                    // Item positions follow the order of Enum.GetNames.
                    Enum.GetNames(property.PropertyType).ToList().ForEach(s => dropDown.Items.Add(s));
                    // The enum's numeric value is used directly as the list index, and the
                    // selected index is written back as an int. Example: an enum with values 0, 1
                    // and 2 and a stored value of 2 selects the third name.
                    dropDown.SelectedIndex = Convert.ToInt32(property.GetValue(AssociatedElement));
                    dropDown.SelectedIndexChanged += (o, e) => property.SetValue(AssociatedElement, dropDown.SelectedIndex);

                    return dropDown;

                default:
                    return null;
            }
        }

        protected virtual Control CreateControlForServicesList(PropertyInfo property, DisplayStrategy displayStrategy)
        {
            var dropDown = new ComboBox
            {
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                DropDownStyle = ComboBoxStyle.DropDownList
            };

            // The list holds the Value of each ServiceInfo entry in enumeration order. Neither the
            // property nor the strategy is read here.
            foreach (var pair in ConfigurationManager.ServiceInfo)
                dropDown.Items.Add(pair.Value);
            
            return dropDown;
        }

        protected virtual Control CreateControlForFloatProperty(PropertyInfo property, DisplayStrategy displayStrategy)
        {
            if (displayStrategy != DisplayStrategy.Standard)
                return null;

            // Without a ValueRangeAttribute the range is 0.0 to 1.0. The arrows step by 0.1 and
            // two decimals are shown, so a stored 0.5 displays as 0.50.
            var vra = property.GetCustomAttribute<ValueRangeAttribute>();

            var spinner = new NumericUpDown
            {
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Minimum = (decimal)(vra?.Minimum ?? 0.0),
                Maximum = (decimal)(vra?.Maximum ?? 1.0),
                Increment = 0.1M,
                DecimalPlaces = 2
            };

            spinner.Value = Convert.ToDecimal(property.GetValue(AssociatedElement));
            // The write-back converts to double, so the target property must be of type double.
            spinner.ValueChanged += (o, e) => property.SetValue(AssociatedElement, (double)spinner.Value);

            return spinner;
        }

        protected virtual Control CreateControlForFilenameProperty(PropertyInfo property, DisplayStrategy displayStrategy)
        {
            var panel = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoSize = true,
                Margin = new Padding(0)
            };
            
            SetDoubleBuffered(panel);

            // The path box takes all remaining width, and the browse button's column fits the
            // button's own size.
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            var pathField = new TextBox
            {
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Text = Convert.ToString(property.GetValue(AssociatedElement))
            };

            pathField.TextChanged += (o, e) => property.SetValue(AssociatedElement, pathField.Text);


            var fileBrowser = new Button
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Text = "Обзор"
            };

            var additionalDsc = property.GetCustomAttribute<AdditionalValueDescriptionAttribute>();
            // The optional filter comes from AdditionalValueDescriptionAttribute and is passed to
            // OpenFileDialog.Filter unchanged. A missing or empty description becomes an empty
            // filter.
            var filter = additionalDsc?.Description;

            fileBrowser.Click += (o, e) =>
            {
                var ofd = new OpenFileDialog
                {
                    Filter = string.IsNullOrEmpty(filter) ? "" : filter,
                    Multiselect = false,
                    RestoreDirectory = true,
                    Title = "Выбор файла для воспроизведения"
                };

                // Cancelling the dialog leaves both the text and the property unchanged.
                if (ofd.ShowDialog() != DialogResult.OK)
                    return;

                // Setting the text fires pathField.TextChanged, and that handler stores the chosen
                // path in the property.
                pathField.Text = ofd.FileName;
            };

            panel.Controls.Add(pathField);
            panel.Controls.Add(fileBrowser);

            panel.SetColumn(pathField, 0);
            panel.SetColumn(fileBrowser, 1);

            panel.SetRow(pathField, 0);
            panel.SetRow(fileBrowser, 0);

            return panel;
        }

        private Control CreateControlForBooleanProperty(PropertyInfo property, DisplayStrategy strategy)
        {
            // The strategy argument is ignored, so every boolean property gets a checkbox whose
            // Checked state is written back on each change.
            var cb = new CheckBox
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom,
                AutoCheck = true,
                AutoSize = true,
                Checked = Convert.ToBoolean(property.GetValue(AssociatedElement)),
                Text = "Использовать"
            };

            cb.CheckedChanged += (o, e) => property.SetValue(AssociatedElement, cb.Checked);

            return cb;
        }

        private void SetDefaultButtonClicked(object sender, EventArgs e)
        {
            // The panel itself is passed as sender, and nothing happens when no handler is
            // attached.
            SetDefaultParametersRequested?.Invoke(this, e);
        }

    }

    #region checkbox control

    public class ToggleButton : CheckBox
    {
        private System.ComponentModel.IContainer components;

        public ToggleButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscribed to Paint in InitializeComponent, so it runs during each repaint and adds a
        /// sunken 3D border around the client area only while Checked is true.
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;

            if (Checked)
            {
                ControlPaint.DrawBorder3D(e.Graphics, r, Border3DStyle.Sunken);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            Appearance = Appearance.Button;
            FlatStyle = FlatStyle.Flat;
            Paint += OnPaint;

            ResumeLayout(false);
        }
    }
    #endregion
}
