using System;
using System.IO;

namespace LorraLin.Interface.Core.LocalServer
{
    /// <summary>
    /// Excel's XlTable DDE clipboard format: a tdtTable record (rows, columns) followed by the
    /// values, row by row, in one tdtFloat record.
    /// </summary>
    static class XLTable
    {
        const ushort tdtTable = 0x0010;
        const ushort tdtFloat = 0x0001;

        /// <summary>
        /// False (and null bytes) when the matrix is empty or too large for the format.
        /// </summary>
        public static bool MatrixToBytes(double[,] m, out byte[] bytes)
        {
            bytes = null;
            int rows = m.GetLength(0), cols = m.GetLength(1);
            if (rows == 0 || cols == 0 || rows > ushort.MaxValue || cols > ushort.MaxValue || rows * cols * 8 > ushort.MaxValue)
                return false;
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(tdtTable);
                writer.Write((ushort)4);
                writer.Write((ushort)rows);
                writer.Write((ushort)cols);
                writer.Write(tdtFloat);
                writer.Write((ushort)(rows * cols * 8));
                for (int r = 0; r < rows; r++)
                    for (int c = 0; c < cols; c++)
                        writer.Write(m[r, c]);
                writer.Flush();
                bytes = stream.ToArray();
            }
            return true;
        }
    }
}
