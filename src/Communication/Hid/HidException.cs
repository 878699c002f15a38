/*
 * An exception that, when created, reads the calling thread's last Win32 error and stores its
 * system message text in LastApiError. It must therefore be constructed straight after the failing
 * HID call, before another call can replace that error.
 */
using System;
using System.Runtime.InteropServices;

namespace Maestro.Interface.Communication.Hid {
    public class HidException : Exception {
        private readonly string _lastApiError;

        public HidException(string message) : base(message) {
            _lastApiError = GetLastMessage();
        }

        public HidException(string message, Exception innerException) : base(message, innerException) {
            _lastApiError = GetLastMessage();
        }

        public string LastApiError {
            get {
                return _lastApiError;
            }
        }

        private string GetLastMessage() {
            // The buffer has 129 characters but FormatMessage is allowed only 128, which leaves
            // one character spare for the terminator.
            var msg = new String(Convert.ToChar(0), 129);
            var lastError = Marshal.GetLastWin32Error();
            long language = 0;
            var res = HidPInvokes.FormatMessage(0x00001000, ref language, lastError, 0, msg, 128, 0);
            // Drops the trailing line break and the unused null padding.
            return msg.Remove(res > 2 ? res - 2 : res);
        }
    }
}
