/*
 * Shared constants for the remote link and system numbering: message framing tokens, default
 * address and ports, stream timeouts, retry and port-change limits, batch size, and sentinel
 * values for undefined ids, frame indices and scroll parts.
 */
namespace DorvaFen.Core.Classes.Remote
{
    public class Constants
    {
        public const string START_OF_MESSAGE_TOKEN = "<EVSSOM>";

        public const string END_OF_MESSAGE_TOKEN = "<EVSEOM>";

        public const string DEFAULT_ID = "0";

        public const int STREAMS_READING_TIMEOUT = 5000;

        public const int STREAMS_WRITING_TIMEOUT = 5000;

        public const string DEFAULT_IP = "127.0.0.1";

        public const int DEFAULT_SERVER_PORT = 46802;

        public const int DEFAULT_CLIENT_PORT = 56802;

        public const int MAX_RETRY_COUNT = 5;

        public const int RETRY_TIMEOUT = 1000;

        public const int SERVER_RESTART_TIMEOUT = 1000;

        /// <summary>
        /// Evaluates to 4, the byte size of a C# int.
        /// </summary>
        public const int SER_FIELD_LENGTH = sizeof(int);

        public const int SYSTEM_ID_UNDEFINED = -1;

        public const int FIRST_SYSTEM_ID = 1;

        public const int SECOND_SYSTEM_ID = 2;

        public const int UNDEFINED_FRAME_IDX = -1;

        public const int UNDEFINED_SCROLL_PART = -1;

        /// <summary>
        /// 60 * 1024 evaluates to 61440.
        /// </summary>
        public const int MAX_BATCH_SIZE = 60 * 1024;

        public const int MAX_CHANGE_PORT_COUNT = 4;
    }
}
