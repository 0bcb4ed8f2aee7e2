/*
 * Forwards each ILogger call unchanged to one NLog logger looked up by name, one method per log
 * level.
 */
using System;
using DorvaFen.Core.Interfaces;
using NLog;
using ILogger = DorvaFen.Core.Interfaces.ILogger;

namespace DorvaFen.Core.Utilities
{
    /// <summary>
    /// <see cref="ILogger"/> over an NLog logger of the given name.
    /// </summary>
    public class NLogLogger : ILogger
    {
        private readonly Logger _logger;

        public NLogLogger(string name)
        {
            _logger = LogManager.GetLogger(name);
        }

        public void Trace(string message = "") => _logger.Trace(message);

        public void Info(string message) => _logger.Info(message);

        public void Warn(string message) => _logger.Warn(message);

        public void Error(string message) => _logger.Error(message);

        /// <summary>
        /// NLog takes the exception before the message, so the two arguments swap places on the way
        /// through.
        /// </summary>
        public void Error(string message, Exception exception) => _logger.Error(exception, message);
    }
}
