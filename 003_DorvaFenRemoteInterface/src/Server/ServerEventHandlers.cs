/*
 * Declares the callback signatures the server side uses for requests from remote clients. Most
 * carry the sender and the requesting client's id, so an answer can be sent back to that client.
 */
using System.Net.Sockets;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Remote;
using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Hardware;
using DorvaFen.Core.Classes.Events.Hardware;
using DorvaFen.Core.Classes.Remote.Messages.MessageTypes;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Utilities;

namespace DorvaFen.Remote.Interface.Server
{
    #region delegates

    public delegate void CentralizedDbDeltaRequestHandler(object sender, string clientId, bool fullDataRequest);
    public delegate void SearchInHistoryTableEventHandler(object sender, string clientId, int channel, HistorySearchEventArgs args);
    /// <summary>
    /// Parameters line up with the values the client's SendFrameRequestEx packs into a
    /// VideoSnapshotsRequest: entry, requested frame, current frame, view and options.
    /// </summary>
    public delegate void SnapshotsRequestedEventHandler(object sender, string clientId, HistoryTableEntries entry, int frameIdx, int currIdx, int viewId, int options);
    public delegate void InspectationEventHandler(object sender, string clientId, HistoryTableEntries entries, int reqFrameIndx, int scrollPart);
    public delegate void HardwareStateRequestedHandler(object sender, string clientId);
    /// <summary>
    /// Takes the same three values as the client's SendReferenceImageResponse tuple, and has no
    /// sender or client id.
    /// </summary>
    public delegate void ReferenceImageResponseHandler(bool exists, string hash, byte[] imgData);
    public delegate void VehicleEditPermissionRequestEventHandler(object sender, string clientId, HistoryTableEntries entry);

    public delegate void CameraCapabilitiesRequestHandler(string clientId, int channel, int cameraId);


    #endregion

    /// <summary>
    /// Takes only the data, with no sender or client id.
    /// </summary>
    public delegate void ServerDbDeltaMessageHandler(CentralizedDbData data);

}
