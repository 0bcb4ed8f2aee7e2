namespace DorvaFen.Core.Classes.Remote.Messages
{
    /// <summary>
    /// Kind of a remote message; travels as the first block of every message.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is never a valid type, and the rest count up from it
        /// (EchoResponse 2, SetId 3). Add new kinds only at the end: inserting or reordering
        /// renumbers later kinds, and peers using the old numbers misread them.
        /// </summary>
        EchoRequest = 1,
        EchoResponse,
        SetId,
        Subscribe,
        Unsubscribe,
        GetHistoryTableRequest,
        FullHistoryTableResponse,
        SearchInHistoryTableResponse,
        InspectionEventRequest,
        InspectionEventResponse,
        VideoSnapshotsRequest,
        VideoSnapshotsResponse,
        VehicleEditPermissionRequest,
        VehicleEditPermissionResponse,
        VehicleEditRequest,
        VehicleEditResponse,
        RecordsChangedNotification,
        HardwareStateChangedNotification,
        HardwareStateRequest,
        HardwareStateResponse,
        SystemConfiguration,
        CentralizedDbDeltaRequest,
        CentralizedDbDeltaResponse,
        ServerDbDeltaMessage,
        ReferenceImageRequest,
        ReferenceImageResponse,
        SetReferenceImageMessage,
        CameraCapabilitiesRequest,
        CameraCapabilitiesResponse
    }
}
