/*
 * File-backed log with open state, access mode and a SyncRoot object for callers to lock, writing
 * a text line, a formatted string with arguments, or a byte slice.
 */
using System;
using System.IO;

namespace LorraLin.Fix.Utils
{
    public interface ILogFile
    {
        #region Properties

        bool IsOpen { get; }

        bool FileCreated { get; }

        string Filename { get; }

        FileAccess FileAccess { get; set; }

        object SyncRoot { get; }

        #endregion

        #region Methods

        void Flush();

        void Reset();

        void Close();

        void Write(String line);

        void Write(byte[] bytes, int offset, int count);

        void Write(String format, params object[] args);

        void OpenFile();

        void CheckFileOpen();

        #endregion
    }
}
