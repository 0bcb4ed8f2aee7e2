/*
 * Gathers the filter choices for a database report and the formatter that renders it. The
 * constructor stores the provider and builds the controls, then loads the history bounds, the
 * direction names and the format choices. The check-box and selection handlers switch the matching
 * inputs on and off and chain into each other. A server change refreshes the channel list, and a
 * channel change refreshes the date bounds, which decide whether the time filter can be used.
 * GetParameters reads the current control state into a new DbReportParameters and a newly built
 * formatter.
 */
using DorvaFen.Core.Interfaces.Database;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Interfaces.Providers;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Helpers;

namespace DorvaFen.Core.Forms
{
    public partial class DbReportParametersForm : Form
    {
        #region Private Properties

        /// <summary>
        /// Supplies the server and channel lists and the history bounds. It is set once in the
        /// constructor and queried again on every server or channel change.
        /// </summary>
        private IDbReportDataProvider _dbReportProvider;

        #endregion

        #region Public Properties

        /// <summary>
        /// Each read builds a new parameter object and a new formatter. An unchecked filter gives
        /// string.Empty, a default DateTime or VehicleDirection.Any. The direction index is cast
        /// straight to VehicleDirection, and InitializeDirections adds the names ordered by enum
        /// key.
        /// </summary>
        public (DbReportParameters, IDbReportFormatter) GetParameters => (new DbReportParameters()
        {
            Server = useServerFilterCheckBox.Checked ? serverComboBox.Text : string.Empty,
            Channel = useChannelFilterCheckBox.Checked ? channelComboBox.Text : string.Empty,
            From = GetFromDateTime(),
            To = GetToDateTime(),
            PlateNumber = usePlateNumberFilterCheckBox.Checked ? plateNumberField.Text : string.Empty,
            Direction = useDirectionFilterCheckBox.Checked ? (VehicleDirection)directionComboBox.SelectedIndex : VehicleDirection.Any,
        }, GetFormatter());

        #endregion

        #region Public Constructors

        public DbReportParametersForm(IDbReportDataProvider provider)
        {
            _dbReportProvider = provider;

            InitializeComponent();
            // The designer leaves the time panel enabled, so it is turned off here until its check
            // box is ticked.
            timeFilterPanel.PanelEnabled = false;

            // The server and channel boxes are still empty at this point, so the first bounds are
            // asked for with empty server and channel texts.
            InitializeHistoryBounds();
            InitializeDirections();
            InitializeDbReportProvidersChoice();
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Returns a default DateTime when the time filter is off. The presets count back from the
        /// moment of the read: choosing a week at 12:00 on the 10th gives 12:00 on the 3rd.
        /// </summary>
        private DateTime GetFromDateTime()
        {
            var res = new DateTime();

            if (useTimeFilterCheckBox.Checked)
            {
                if (dayRadioButton.Checked)
                {
                    res = DateTime.Now.AddHours(-24);
                }
                else if (weekRadioButton.Checked)
                {
                    res = DateTime.Now.AddDays(-7);
                }
                else if (monthRadioButton.Checked)
                {
                    res = DateTime.Now.AddMonths(-1);
                }
                else if (periodRadioButton.Checked)
                {
                    res = fromDTPicker.Value;
                }
            }

            return res;
        }

        /// <summary>
        /// The presets end at the moment of the read, and a custom period ends at the To picker's
        /// value.
        /// </summary>
        private DateTime GetToDateTime()
        {
            var res = new DateTime();

            if (useTimeFilterCheckBox.Checked)
            {
                if (periodRadioButton.Checked)
                {
                    res = toDTPicker.Value;
                }
                else
                {
                    res = DateTime.Now;
                }
            }

            return res;
        }

        /// <summary>
        /// Builds a formatter from the key that is bound to the format list. It returns null when
        /// nothing is selected, when the entry is null, when the class does not implement
        /// IDbReportFormatter, or when the class has no public parameterless constructor.
        /// </summary>
        private IDbReportFormatter GetFormatter()
        {
            IDbReportFormatter result = null;

            var selectedTypeString = reportFormatComboBox.SelectedValue?.ToString();

            if (!string.IsNullOrEmpty(selectedTypeString))
            {
                var providerInfo = ConfigurationManager.DbReportProvidersInfo[selectedTypeString];

                if (providerInfo != null && typeof(IDbReportFormatter).IsAssignableFrom(providerInfo.DbReportProviderClass))
                {
                    result = providerInfo.DbReportProviderClass.GetConstructor(new Type[0])?.Invoke(null) as IDbReportFormatter;
                }
            }

            return result;
        }

        private void InitializeDirections()
        {
            // Direction names are added in enum key order so that a list index maps back to the
            // enum value.
            foreach (var direction in ConfigurationManager.GetLocaleInformation((VehicleDirection[])Enum.GetValues(typeof(VehicleDirection))).OrderBy(x => x.Key))
            {
                directionComboBox.Items.Add(direction.Value);
            }

            // The last name is preselected.
            directionComboBox.SelectedIndex = directionComboBox.Items.Count - 1;
        }

        private void InitializeHistoryBounds()
        {
            // Each text is empty when its filter is off, because turning a filter off clears its
            // list.
            var server = serverComboBox.Text;
            var channel = channelComboBox.Text;

            var (From, To) = _dbReportProvider.GetHistoryBounds(server, channel);
            // A default bound means there is no history for this server and channel, so the time
            // filter is turned off; history elsewhere turns it on again.
            if(From!=default && To != default)
            {
                useTimeFilterCheckBox.Enabled = true;
                // The bounds are first widened to all the pickers take, so no new bound crosses
                // an old one.
                fromDTPicker.MinDate = toDTPicker.MinDate = DateTimePicker.MinimumDateTime;
                fromDTPicker.MaxDate = toDTPicker.MaxDate = DateTimePicker.MaximumDateTime;
                // Keeps a one-minute gap so From stays before To. For history 10:00–12:00, From
                // may be 10:00–11:59 and To 10:01–12:00. History shorter than a minute gives
                // both pickers its whole span.
                fromDTPicker.MinDate = From;
                fromDTPicker.MaxDate = To.AddMinutes(-1) < From ? To : To.AddMinutes(-1);
                // The pickers start at the full history span, so an untouched custom period covers
                // all of it.
                fromDTPicker.Value = fromDTPicker.MinDate;

                toDTPicker.MinDate = From.AddMinutes(1) > To ? From : From.AddMinutes(1);
                toDTPicker.MaxDate = To;
                toDTPicker.Value = toDTPicker.MaxDate;
            }
            else
            {
                useTimeFilterCheckBox.Enabled = false;
            }
        }

        /// <summary>
        /// Each entry is bound as key to display format, and GetFormatter reads the key back
        /// through SelectedValue. With no entries the list stays disabled, so GetFormatter returns
        /// null.
        /// </summary>
        private void InitializeDbReportProvidersChoice()
        {
            var providersInfo = ConfigurationManager.DbReportProvidersInfo;

            if(providersInfo.Count > 0)
            {
                var reportFormatDataSource = new BindingSource(providersInfo.ToDictionary(x => x.Key, x => x.Value.DbReportProviderFormat), null);

                reportFormatComboBox.DisplayMember = "Value";
                // The display and value members are set before DataSource so the binding uses them
                // from the start.
                reportFormatComboBox.ValueMember = "Key";

                reportFormatComboBox.DataSource = reportFormatDataSource;

                reportFormatComboBox.Enabled = true;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// One handler serves all the filter check boxes and the custom-period radio button. It
        /// calls itself with another control as the sender to chain the dependent refreshes.
        /// </summary>
        private void OnCheckedChanged(object sender, EventArgs e)
        {
            if (sender == useServerFilterCheckBox)
            {
                serverComboBox.Enabled = useServerFilterCheckBox.Checked;

                if(!serverComboBox.Enabled)
                {
                    serverComboBox.Items.Clear();
                }
                else
                {
                    var serverList = _dbReportProvider.GetServerList();
                    if (serverList != null && serverList.Any())
                    {
                        serverComboBox.Items.AddRange(serverList.ToArray());
                        // Selecting the first server also raises SelectedIndexChanged, which
                        // reloads the channels for that server.
                        serverComboBox.SelectedIndex = 0;
                    }
                }

                // The channel list depends on the server text, which is empty once the server
                // filter is turned off.
                OnCheckedChanged(useChannelFilterCheckBox, null);
            }
            else if (sender == useChannelFilterCheckBox)
            {
                channelComboBox.Enabled = useChannelFilterCheckBox.Checked;

                if (!channelComboBox.Enabled)
                {
                    channelComboBox.Items.Clear();
                }
                else
                {
                    var channelList = _dbReportProvider.GetChannelList(serverComboBox.Text);
                    // The channels of the server chosen before are dropped.
                    channelComboBox.Items.Clear();
                    if (channelList != null && channelList.Any())
                    {
                        channelComboBox.Items.AddRange(channelList.ToArray());
                        channelComboBox.SelectedIndex = 0;
                    }
                }

                // The bounds are refreshed on every channel toggle because the pair of server and
                // channel that they are queried with has changed.
                InitializeHistoryBounds();
            }
            else if (sender == useTimeFilterCheckBox)
            {
                timeFilterPanel.PanelEnabled = useTimeFilterCheckBox.Checked;
                // The period radio state is applied again so the date pickers follow it when the
                // panel turns on.
                OnCheckedChanged(periodRadioButton, null);
            }
            else if (sender == usePlateNumberFilterCheckBox)
            {
                plateNumberField.Enabled = usePlateNumberFilterCheckBox.Checked;
            }
            else if (sender == useDirectionFilterCheckBox)
            {
                directionComboBox.Enabled = useDirectionFilterCheckBox.Checked;
            }
            else if (sender == periodRadioButton)
            {
                // The pickers can only be edited for a custom period, since the presets compute
                // their own range.
                fromDTPicker.Enabled = toDTPicker.Enabled = periodRadioButton.Checked;
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // A new server or channel selection changes the history bounds; a new server also
            // changes the channels, which rebuilds them and then the bounds.
            if(sender == serverComboBox)
            {
                OnCheckedChanged(useChannelFilterCheckBox, null);
            }
            else if(sender == channelComboBox)
            {
                InitializeHistoryBounds();
            }
        }

        #endregion
    }
}
