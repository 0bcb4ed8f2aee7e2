/*
 * Describes one server entry the client can connect to: an address, a port, an optional display
 * tip and a flag named IsTrain. Two entries match on address and port only, and changing IsTrain
 * raises InfoUpdated.
 */
#region

using System;
using Newtonsoft.Json;

#endregion

namespace DorvaFen.Remote.Interface.Client
{
    public class ServerConnectionInfo
    {
        [JsonIgnore] 
        private bool _isTrain;

        public string Address { get; set; }

        public int Port { get; set; }

        public string Tip { get; set; }

        public bool IsTrain
        {
            get { return _isTrain; } 
            set
            {
                // Setting the value it already holds raises nothing.
                if (_isTrain != value)
                {
                    _isTrain = value;

                    InfoUpdated?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler InfoUpdated;

        public override bool Equals(object obj)
        {
            bool ret = false;

            if (obj != null)
            {
                if (obj == this)
                    ret = true;
                else
                {
                    var other = obj as ServerConnectionInfo;

                    if (other != null)
                    {
                        // Address must be non-null on this instance. Tip and IsTrain are ignored,
                        // so entries that differ only in those compare equal.
                        ret = Address.Equals(other.Address) && Port == other.Port;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Hashes the same two fields Equals compares, so equal entries land in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return (Address, Port).GetHashCode();
        }

        public override string ToString()
        {
            // A non-empty Tip replaces the address and port text entirely.
            if (!string.IsNullOrEmpty(Tip))
            {
                return Tip;
            }

            return $"{Address}:{Port}";
        }
    }
}
