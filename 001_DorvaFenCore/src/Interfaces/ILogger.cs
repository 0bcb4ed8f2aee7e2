using System;
using System.Runtime.CompilerServices;

namespace DorvaFen.Core.Interfaces
{
    /// <summary>
    /// Logging facade used across the library.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Called without a message it logs the name of the calling member.
        /// </summary>
        void Trace([CallerMemberName] string message = "");

        void Info(string message);

        void Warn(string message);

        void Error(string message);

        void Error(string message, Exception exception);
    }
}
