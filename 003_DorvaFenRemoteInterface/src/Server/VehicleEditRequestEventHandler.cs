/*
 * Declares the handler signature for a vehicle edit request, carrying the client id, channel
 * number, edit arguments, record map and crop results.
 */
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Images;

namespace DorvaFen.Remote.Interface.Server
{
    public delegate void VehicleEditRequestEventHandler(object sender, string clientId, int channel, VehicleInfoEditEventArgs args, RecordMap numbersMap, CropResults crop);
}
