/*
 * Wraps the native distortion library undist64.dll as static methods that return int status
 * values. Init points the library at a settings file beside the executable. Process runs
 * compensation for an id over caller-owned native input and output buffers. Release frees work
 * tied to an id. GetErrorDescription turns a code into text. Failures reach callers as the native
 * error value negated.
 */
namespace DorvaFen.Core.Classes.Video.Distortion
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    public class UnDist
    {
        [DllImport("undist64.dll", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode)]
        private static extern uint compensate_distortion(uint id, IntPtr input, IntPtr output, uint inputSize, uint outputSize, out uint error);
        [DllImport("undist64.dll", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode)]
        private static extern uint get_error_text(uint value, StringBuilder str, out uint bufSize, out uint error);
        [DllImport("undist64.dll", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode)]
        private static extern uint init(StringBuilder iniFilePath, out uint error);
        public static string GetErrorDescription(uint errorCode)
        {
            // A fixed 0x800 (2048) character buffer receives whatever text the native call writes.
            StringBuilder str = new StringBuilder(0x800);
            uint bufSize = (uint) str.Capacity;
            uint error = 0;
            get_error_text(errorCode, str, out bufSize, out error);
            return str.ToString();
        }

        public static int Init()
        {
            int result = 0;
            uint error = 0;
            StringBuilder iniFilePath = new StringBuilder("ini:" + Application.StartupPath + @"\undist64.ini");
            // Stays zero, a failure, when the library cannot be called.
            uint returnCode = 0;
            try
            {
                returnCode = init(iniFilePath, out error);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.StackTrace);
            }
            // A nonzero return code is passed back as the result; a zero one yields minus the
            // native error, e.g. error 3 gives -3. If the call threw, error is still 0, so the
            // result is 0.
            if (returnCode == 0)
            {
                result -= (int) error;
            }
            else
            {
                result = (int) returnCode;
            }
            return result;
        }

        public static int Process(uint id, IntPtr input, uint inputSize, IntPtr output, uint outputSize)
        {
            int result = 0;
            uint error = 0;
            uint returnCode = compensate_distortion(id, input, output, inputSize, outputSize, out error);
            // Here a zero return code means success and yields 0; any other code yields minus the
            // native error, e.g. error 5 gives -5.
            if (returnCode == 0)
            {
                result = (int) returnCode;
            }
            else
            {
                result -= (int) error;
            }
            return result;
        }

        [DllImport("undist64.dll", CallingConvention=CallingConvention.StdCall)]
        private static extern uint release(uint id, out uint error);
        public static int Release(uint id)
        {
            int result = 0;
            uint error = 0;
            uint returnCode = release(id, out error);
            // Uses the same mapping as Process: a zero return code gives 0, any other gives the
            // negated native error.
            if (returnCode == 0)
            {
                result = (int) returnCode;
            }
            else
            {
                result -= (int) error;
            }
            return result;
        }
    }
}
