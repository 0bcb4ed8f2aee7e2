/*
 * A table layout panel whose PanelEnabled setter pushes one enabled state down to each direct
 * child control, recursing through nested panels of the same type so a whole subtree toggles
 * together, and then sets its own Enabled.
 */
using System.Windows.Forms;

namespace DorvaFen.Core.Forms.Scenario.Helpers
{
    public class ManageableLayoutPanel : TableLayoutPanel
    {
        public bool PanelEnabled
        {
            get => Enabled;
            set
            {
                foreach (var elem in Controls)
                {
                    if (elem is ManageableLayoutPanel controller)
                    {
                        controller.PanelEnabled = value;
                    }
                    else if (elem is Control control)
                    {
                        control.Enabled = value;
                    }
                }

                Enabled = value;
            }
        }
    }
}
