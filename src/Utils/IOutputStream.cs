using System;

namespace Obmevel.PDF.Utils
{
    /// <summary>
    /// Format, Unicode and Encryptor all have setters, so any of them may change between writes on
    /// the same stream.
    /// </summary>
    public interface IOutputStream
    {
        byte[] Buffer { get; }
        int Size { get; } // Current number of items in the stream
        Encryptor Encryptor { get; set; } // null - do not use encryption on data

        // Public fields
        StreamFormat Format { get; set; }
        bool Unicode { get; set; } // true - instruct to produce strings as Unicode, false - ANSI or ASCII

        // Writing functions
        void Write(byte b);
        void Write(byte[] buffer);
        void Write(byte[] buffer, int size);
        void Write(byte[] buffer, int offset, int size);
        void Write(IOutputStream stream);
        void Write(char ch);
        void Write(char[] text);
        void Write(char[] text, int size);
        void Write(char[] text, int offset, int size);
        void Write(string text);
        void Write(int value);
        void Write(long value);
        void Write(ulong value);
        void Write(float value);
        void Write(bool value);

        void WriteUnchecked(byte[] buffer);
        void WriteUnchecked(byte[] buffer, int size);
        void WriteUnchecked(byte[] buffer, int offset, int size);
        void WriteUnchecked(IOutputStream stream);

        void Clear();
    }

    public enum StreamFormat
    {
        /// <summary>
        /// Default is 0, so a StreamFormat field or property that was never assigned reads as
        /// Default.
        /// </summary>
        Default = 0,
        Hex = 1,
        Escape = 2
    }
}
