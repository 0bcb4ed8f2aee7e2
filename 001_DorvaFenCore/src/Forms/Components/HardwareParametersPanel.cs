using DorvaFen.Core.Attributes;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Interfaces.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DorvaFen.Core.Forms.Components
{
    /// <summary>
    /// A specific <see cref="DorvaFen.Core.Forms.Components.ParametersPanel{InterfaceType}"/> which corresponds to the <see cref="DorvaFen.Core.Interfaces.Settings.IHardwareParameters"/> interface.
    /// </summary>
    public class HardwareParametersPanel : ParametersPanel<IHardwareParameters>
    {
        /// <summary>
        /// Contains the information about the creator object 
        /// and services available for this type of creators. 
        /// </summary>
        private HardwareInfo _info;

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareParametersPanel"/> class.
        /// </summary>
        /// <param name="hardwareGuid">The identifier of the hardware whose parameters are configured.</param>
        /// <param name="associate">The element whose parameters should be configured.</param>
        /// <param name="visibility">The visibility degree for parameters of the row.</param>
        public HardwareParametersPanel(string hardwareGuid, IHardwareParameters associate, ParameterVisibility visibility)
            : base(associate, visibility, hardwareGuid, false)
        {
            // The device information is resolved lazily from the hardware identifier the first
            // time services are displayed.
            _info = null;
        }

        /// <summary>
        /// Fills the current instance with the controls that allow user to set the parameters of the associated element.
        /// </summary>
        /// <param name="createDefaultsButton">Indicates that the button that returns parameters to default should be created.</param>
        protected override void CreateParametersControls(bool createDefaultsButton)
        {
            // It is used for placement in the appropriate categories and keeping the parameters order from serializer

            foreach (ParameterCategory category in Enum.GetValues(typeof(ParameterCategory)))
            {
                // Going through every enumeration value builds the groups in a fixed category
                // order.
                CreateCategoryControls(category);
            }
        }

        /// <summary>
        /// Creates the <see cref="System.Windows.Forms.Control"/> for service lists (the properties
        /// of the type <code>List&lt;string></code>).
        /// </summary>
        /// <param name="property">The description of the property which requires the control.</param>
        /// <param name="displayStrategy">The showing strategy. The interpretation of the value is the resposibility of the specific
        /// instance of the <see cref="ParametersPanel{InterfaceType}"/> (i.e. list or table, standard service or service source...)</param>
        /// <returns>The <see cref="System.Windows.Forms.Control"/> which represents the property.</returns>
        protected override Control CreateControlForServicesList(PropertyInfo property, DisplayStrategy displayStrategy)
        {
            if (displayStrategy == DisplayStrategy.Standard)
            {
                TableLayoutPanel control = new TableLayoutPanel()
                {
                    Dock = DockStyle.Fill,
                    AutoSize = true,
                    Margin = new Padding(0)
                };

                SetDoubleBuffered(control);

                // Two 50% columns surround an auto-sized middle column, so the buttons take only
                // their own width and the two lists share the rest equally.
                control.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
                control.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                control.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));

                // Two equal rows let the ">>" button dock to the bottom of the upper half and "<<"
                // to the top of the lower half, keeping the pair together at the vertical centre.
                control.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
                control.RowStyles.Add(new RowStyle(SizeType.Percent, 50));

                ListBox availableServicesListBox = new ListBox
                {
                    Dock = DockStyle.Fill
                };

                ListBox assignedServicesListBox = new ListBox
                {
                    Dock = DockStyle.Fill
                };

                Button assignButton = new Button
                {
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    Text = ">>",
                    Dock = DockStyle.Bottom
                };

                Button removeButton = new Button
                {
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    Text = "<<",
                    Dock = DockStyle.Top
                };

                // A double-click only moves a service when it hits an item, so clicking empty
                // space below the entries does nothing.
                availableServicesListBox.MouseDoubleClick += (o, e) => { if (availableServicesListBox.IndexFromPoint(e.Location) != ListBox.NoMatches) AssignService(property, availableServicesListBox, assignedServicesListBox); };
                assignedServicesListBox.MouseDoubleClick += (o, e) => { if (assignedServicesListBox.IndexFromPoint(e.Location) != ListBox.NoMatches) RemoveService(property, availableServicesListBox, assignedServicesListBox); };
                assignButton.Click += (o, e) => AssignService(property, availableServicesListBox, assignedServicesListBox);
                removeButton.Click += (o, e) => RemoveService(property, availableServicesListBox, assignedServicesListBox);

                control.Controls.Add(availableServicesListBox);
                control.Controls.Add(assignedServicesListBox);
                control.Controls.Add(assignButton);
                control.Controls.Add(removeButton);

                control.SetColumn(availableServicesListBox, 0);
                control.SetRow(availableServicesListBox, 0);
                // Both list boxes span the two rows so they run the full height beside the
                // buttons.
                control.SetRowSpan(availableServicesListBox, 2);

                control.SetColumn(assignButton, 1);
                control.SetRow(assignButton, 0);
                control.SetColumn(removeButton, 1);
                control.SetRow(removeButton, 1);

                control.SetColumn(assignedServicesListBox, 2);
                control.SetRow(assignedServicesListBox, 0);
                control.SetRowSpan(assignedServicesListBox, 2);

                DisplayServices(property, availableServicesListBox, assignedServicesListBox);

                return control;
            }

            // Only the standard display strategy has a control here; any other strategy gets null,
            // and that property is then not added by CreateCategoryControls.
            return null;
        }

        /// <summary>
        /// Adds the services to <see cref="System.Windows.Forms.ListBox"/>s according to the specified <see cref="HardwareInfo"/>.
        /// </summary>
        /// <param name="property">The description of the list of services to show.</param>
        /// <param name="availableServicesListBox">The list box of the available services.</param>
        /// <param name="assignedServicesListBox">The list box of the assigned services.</param>
        private void DisplayServices(PropertyInfo property, ListBox availableServicesListBox, ListBox assignedServicesListBox)
        {
            // The device information is looked up once and cached; if the identifier is empty or
            // unknown, nothing is bound and both lists keep whatever they showed before.
            if (_info == null)
            {
                if (!string.IsNullOrEmpty(_guid) && ConfigurationManager.AllDevicesInfo.ContainsKey(_guid))
                    _info = ConfigurationManager.AllDevicesInfo[_guid];

                if (_info == null)
                    return;
            }

            // Clearing the data sources first means a list with no entries stays empty, because
            // the bindings below are only set when there is something to show.
            assignedServicesListBox.DataSource = null;
            availableServicesListBox.DataSource = null;

            Dictionary<string, ServiceInfo> assignedServices = new Dictionary<string, ServiceInfo>();
            List<string> currentServices = (List<string>)property.GetValue(AssociatedElement);
            // Keys are service identifiers; values are the descriptions shown in the list boxes,
            // since DisplayMember is "Value" and ValueMember is "Key".
            var servicesInformation = ConfigurationManager.ServiceInfo;

            // Identifiers with no entry in ServiceInfo are left in the property list but not
            // shown, and a duplicate identifier in the list would make Dictionary.Add throw.
            currentServices.ForEach(x => { if (servicesInformation.ContainsKey(x)) assignedServices.Add(x, servicesInformation[x]); });
            // Assigned services whose supported targets no longer match the device class are
            // dropped from both the display and the underlying property list, so the element's own
            // list is changed just by displaying it.
            servicesInformation.Keys.ToList().ForEach(x =>
            {
                if (assignedServices.ContainsKey(x))
                    if (servicesInformation[x].SupportedTargets.All(t => !t.IsAssignableFrom(_info.DeviceClass)))
                    {
                        assignedServices.Remove(x);
                        currentServices.Remove(x);
                    }
            });

            if (assignedServices.Count > 0)
            {
                BindingSource bs1 = new BindingSource(assignedServices, null);
                assignedServicesListBox.DisplayMember = "Value";
                assignedServicesListBox.ValueMember = "Key";
                assignedServicesListBox.DataSource = bs1;
            }

            Dictionary<string, ServiceInfo> availableServices = new Dictionary<string, ServiceInfo>();
            servicesInformation.Keys.ToList().ForEach(x =>
            {
                // A service appears as available only if it is not already assigned and at least
                // one of its targets accepts the device class; services fitting no target appear
                // in neither list.
                if (!assignedServices.ContainsKey(x)) 
                    if (servicesInformation[x].SupportedTargets.Any(t => t.IsAssignableFrom(_info.DeviceClass)))
                        availableServices.Add(x, servicesInformation[x]);
            });

            if (availableServices.Count > 0)
            {
                BindingSource bs2 = new BindingSource(availableServices, null);
                availableServicesListBox.DisplayMember = "Value";
                availableServicesListBox.ValueMember = "Key";
                availableServicesListBox.DataSource = bs2;
            }
        }

        /// <summary>
        /// Assigns the service which is selected in the available services list box.
        /// </summary>
        /// <param name="property">The property/list we should add service to.</param>
        /// <param name="availableServicesListBox">The list box of available services (is updated after the service is added).</param>
        /// <param name="assignedServicesListBox">The list box of assigned services (is updated after the service is added).</param>
        private void AssignService(PropertyInfo property, ListBox availableServicesListBox, ListBox assignedServicesListBox)
        {
            if (availableServicesListBox.SelectedItem != null)
            {
                KeyValuePair<string, ServiceInfo> service = (KeyValuePair<string, ServiceInfo>)availableServicesListBox.SelectedItem;
                ((List<string>)property.GetValue(AssociatedElement)).Add(service.Key);

                DisplayServices(property, availableServicesListBox, assignedServicesListBox);
            }
        }

        /// <summary>
        /// Removes the assigned service which is selected in the assigned services list box.
        /// </summary>
        /// <param name="property">The property/list we should remove service from.</param>
        /// <param name="availableServicesListBox">The list box of available services (is updated after the service is removed).</param>
        /// <param name="assignedServicesListBox">The list box of assigned services (is updated after the service is removed).</param>
        private void RemoveService(PropertyInfo property, ListBox availableServicesListBox, ListBox assignedServicesListBox)
        {
            if (assignedServicesListBox.SelectedItem != null)
            {
                KeyValuePair<string, ServiceInfo> service = (KeyValuePair<string, ServiceInfo>)assignedServicesListBox.SelectedItem;
                ((List<string>)property.GetValue(AssociatedElement)).Remove(service.Key);

                DisplayServices(property, availableServicesListBox, assignedServicesListBox);
            }
        }

        /// <summary>
        /// Creates the controls for the specific category of the associated element.
        /// </summary>
        /// <param name="category">The category.</param>
        private void CreateCategoryControls(ParameterCategory category)
        {
            IEnumerable<PropertyInfo> properties = AssociatedElement.GetType().GetProperties().Where(x => x.GetParameterCategory() == category);
            // Categories with no properties create no group box at all.
            if (properties.Count() == 0)
                return;

            GroupBox groupBox = new GroupBox
            {
                AutoSize = true,
                AutoSizeMode =  AutoSizeMode.GrowAndShrink,
                Dock = DockStyle.Fill,
                Margin = new Padding(0, 3, 0, 8),
                Text = ConfigurationManager.GetLocaleInformation(category).Value
            };
            
            SetDoubleBuffered(groupBox);

            TableLayoutPanel paramsTableLayoutPanel = new TableLayoutPanel
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ColumnCount = 0,
                Dock = DockStyle.Fill,
                Margin = new Padding(0),
                RowCount = 0,
            };

            SetDoubleBuffered(paramsTableLayoutPanel);

            paramsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            paramsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));

            int ind = 0;
            // Starts at -1 because the first placed control always lands in column 0 and adds a
            // row before the index is used.
            int rowIndex = -1;

            // Ordering by SerializableOrder keeps the fields in the same order as the serializer
            // within each category.
            foreach (PropertyInfo property in properties.OrderBy(x => x.SerializableOrder()))
            {
                DisplayValueAttribute attr = property.GetCustomAttribute<DisplayValueAttribute>();
                Control control = CreateControlForProperty(property, attr);
                if (control != null)
                {
                    paramsTableLayoutPanel.Controls.Add(control);
                    // Ordinary fields alternate between columns 0 and 1, and a new auto-sized row
                    // is added whenever a field lands in column 0. For example, three ordinary
                    // fields go to row 0 columns 0 and 1, then row 1 column 0.
                    int c = ind++ % 2;
                    // Service lists and file names take both columns and restart the pairing, so
                    // the next ordinary field begins a fresh row. With attr null this line would
                    // throw, so any control created here is expected to carry a
                    // DisplayValueAttribute.
                    if (attr.ValueType == ParameterValueType.ServicesList || attr.ValueType == ParameterValueType.Filename)
                    {
                        c = 0;
                        ind = 0;
                        paramsTableLayoutPanel.SetColumnSpan(control, 2);
                    }

                    if (c == 0)
                        rowIndex = paramsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                    paramsTableLayoutPanel.SetColumn(control, c);
                    paramsTableLayoutPanel.SetRow(control, rowIndex);
                }
            }

            // A category whose properties all produced no control is also left out of the panel.
            if (paramsTableLayoutPanel.Controls.Count > 0)
            {
                groupBox.Controls.Add(paramsTableLayoutPanel);

                Controls.Add(groupBox);
                // Each group box gets its own auto-sized row, added in the order of the
                // ParameterCategory enumeration.
                SetRow(groupBox, RowStyles.Add(new RowStyle(SizeType.AutoSize)));
            }
        }
    }
}
