/*
 * Tracks one inspection channel's current activity, a bit mask of malfunction flags and the
 * inspection mode it now allows. ChannelStateEvaluation only carries status text, a color and
 * descriptions of such a state, and only code in the same assembly can set them.
 */
using System.Drawing;
using DorvaFen.Core.Classes.Settings;

namespace DorvaFen.Core.Classes.Inspection
{
    public class InspectionChannelState
    {
        /// <summary>
        /// This holds the enum's default value until ToggleActivity is first called with a non-null
        /// activity.
        /// </summary>
        private Activity _previousActivity;

        public int Id { get; }

        public Activity CurrentActivity { get; private set; }

        public int MalfunctionMask { get; private set; }

        public InspectionMode AvailableInspectionMode { get; private set; }

        public InspectionChannelState(int id)
        {
            Id = id;
            CurrentActivity = Activity.Unknown;
            // A mask of zero means no malfunction is flagged.
            MalfunctionMask = 0;
        }

        public void SetActivity(Activity activity)
        {
            CurrentActivity = activity;
        }

        /// <summary>
        /// A value saves the current activity and switches to the new one, and null switches back
        /// to the saved one. Only one level is kept, so two switches in a row lose the first
        /// activity.
        /// </summary>
        public void ToggleActivity(Activity? activity)
        {
            if (activity != null)
            {
                _previousActivity = CurrentActivity;
                CurrentActivity = activity.Value;
            }
            else
            {
                CurrentActivity = _previousActivity;
            }
        }

        public void ClearHardwareMalfunctions()
        {
            // This clears the lowest four bits and the sign bit and keeps the rest, so 0x35
            // becomes 0x30.
            MalfunctionMask &= 0x7FFFFFF0;
        }

        public void AddMalfunction(Malfunction malfunction)
        {
            MalfunctionMask |= (int) malfunction;
        }

        public void RemoveMalfunction(Malfunction malfunction)
        {
            // This clears only the bits of the given malfunction, so removing one that is not set
            // changes nothing.
            MalfunctionMask &= ~(int)malfunction;
        }

        public void SetAvailableInspectionMode(InspectionMode mode)
        {
            AvailableInspectionMode = mode;
        }
    }

    public class ChannelStateEvaluation
    {
        public string ChannelStatusDescription { get; internal set; }

        public Color ChannelStatusColor { get; internal set; }

        public string ActivityDescription { get; internal set; }

        public string MalfunctionDescription { get; internal set; }

        public string AvailableModesDescription { get; internal set; }
    }
}
