/*
 * Keeps a process-wide list of edit locks, each keyed by system ID and timestamp and tagged with a
 * locker ID. TryRecordLock grants a lock only when no entry exists for that pair and the provider
 * returns inspection data for it. ReleaseRecordLock drops one lock held by the given locker, and
 * ReleaseAllRecordsWithId drops every lock that locker holds. All three methods lock on the shared
 * list while they read or change it.
 */
using System;
using System.Collections.Generic;
using DorvaFen.Core.Classes.Remote;
using DorvaFen.Core.Interfaces.Providers;
using NLog;

namespace DorvaFen.Core.Classes
{
    public class RecordAccessController
    {
        private class RecordDescription
        {
            public string _lockerId;
            public int _systemID;
            public DateTime _dt;
        }

        static List<RecordDescription> _trackedRecords = new List<RecordDescription>();

        public static VehicleEditPermissionStatus TryRecordLock(IDataProvider provider, int systemID, DateTime dt, string lockerId = "0")
        {
            lock (_trackedRecords)
            {
                VehicleEditPermissionStatus result = VehicleEditPermissionStatus.Denied;

                // An existing entry for the pair returns Denied whatever its locker ID is, so a
                // repeat call by the locker that already holds it is refused too.
                if (_trackedRecords.Find(x => x._systemID == systemID && x._dt == dt) == null)
                {
                    // The provider call runs while the list is locked, so every other lock or
                    // release call waits until it returns.
                    if (provider.GetInspectionData(systemID, dt, String.Empty)!=null)
                    {
                        result = VehicleEditPermissionStatus.Granted;
                        _trackedRecords.Add(new RecordDescription { _lockerId = lockerId, _systemID = systemID, _dt = dt });
                    }
                    else
                    {
                        result = VehicleEditPermissionStatus.NotFound;
                    }
                }

                return result;
            }
        }

        public static void ReleaseRecordLock(int systemID, DateTime dt, string lockerId = "0")
        {
            lock (_trackedRecords)
            {
                // All three keys must match, so a call with a different locker ID leaves the entry
                // in place.
                var recordToRemove = _trackedRecords.Find(x => 
                x._systemID == systemID && 
                x._dt == dt &&                 
                x._lockerId==lockerId);

                if (recordToRemove != null)
                {
                    _trackedRecords.Remove(recordToRemove);
                }
            }
        }

        public static void ReleaseAllRecordsWithId(string lockerId)
        {
            lock (_trackedRecords)
            {
                _trackedRecords.RemoveAll(x => x._lockerId == lockerId);
            }
        }

    }
}
