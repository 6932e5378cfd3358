/*
 * Collects raw bytes, keeps them as one hex string, and pulls a short text out of it.
 * ExtractSerial finds a marker in the hex, takes the 26 hex digits after it as 13 bytes and keeps
 * only the characters at or above '0'. AddBytes must run before ExtractSerial gives anything but
 * the empty-result string, and GetConnectedDevices uses one reader per monitor.
 */
using App.Text;
using System;
using System.Collections.Generic;

namespace DisplayDetection
{
    internal class DisplaySerialReader
    {
        private readonly string firstMarker = StringTable.GetString2();

        private readonly string secondMarker = StringTable.GetString3();

        private readonly string nameMarker = StringTable.GetString4();

        /// <summary>
        /// Every byte passed to AddBytes so far; it is never cleared, so serialText always covers
        /// all of them.
        /// </summary>
        private readonly List<byte> buffer = new List<byte>();

        private readonly int segmentLength1 = 4;

        private readonly int segmentLength2 = 4;

        private readonly int segmentLength3 = 8;

        private readonly int segmentLength4 = 4;

        private readonly int segmentLength5 = 4;

        private readonly int segmentLength6 = 2;

        private readonly int segmentLength7 = 4;

        private string serialText = string.Empty;

        public string ReadSerialText()
        {
            return serialText;
        }

        private void SetSerialText(string value)
        {
            serialText = value;
        }

        public void AddBytes(byte[] bytes)
        {
            if (bytes == null)
            {
                return;
            }

            int index = 0;

            while (index < bytes.Length)
            {
                buffer.Add(bytes[index]);
                index++;
            }

            // BitConverter.ToString gives two hex digits per byte with separators, e.g. bytes
            // 0x41, 0x42 give "41-42", and the table string is then removed from that text; an
            // empty buffer gives an empty string and takes the else branch.
            if (!string.IsNullOrEmpty(BitConverter.ToString(buffer.ToArray())))
            {
                SetSerialText(BitConverter.ToString(buffer.ToArray()).Replace(StringTable.GetString0(), string.Empty));
            }
            else
            {
                SetSerialText(string.Empty);
            }
        }

        /// <summary>
        /// Returns the empty-result string from the table when there is no text, the marker is
        /// absent or fewer than 26 hex characters follow it; otherwise decodes those 26 characters.
        /// </summary>
        public string ExtractSerial()
        {
            if (string.IsNullOrEmpty(ReadSerialText()))
            {
                return StringTable.GetString1();
            }

            // Searched in the hex text, not in the raw bytes.
            int markerIndex = ReadSerialText().IndexOf(nameMarker);

            if (markerIndex == -1)
            {
                return StringTable.GetString1();
            }

            // Fewer than 26 characters after the marker leave the text empty, giving the empty result.
            var text = ReadSerialText().Length - markerIndex - nameMarker.Length < 26 ? string.Empty : ReadSerialText().Substring(markerIndex + nameMarker.Length, 26);

            if (string.IsNullOrEmpty(text))
            {
                return StringTable.GetString1();
            }

            List<byte> list = new List<byte>();

            // Each of the 13 two-digit pairs becomes 4 bytes through BitConverter.GetBytes on an
            // int, so on a little-endian machine "41" gives 65, 0, 0, 0.
            for (int i = 0; i < 13; i++)
            {
                var value = BitConverter.GetBytes(int.Parse(text.Substring(2 * i, 2), System.Globalization.NumberStyles.HexNumber));
                list.AddRange(value);
            }

            byte[] bytes = list.ToArray();
            var sb = new System.Text.StringBuilder();

            string asciiText = System.Text.Encoding.ASCII.GetString(bytes);

            if (!string.IsNullOrEmpty(asciiText))
            {
                for (int j = 0; j < asciiText.Length; j++)
                {
                    char c = asciiText[j];

                    // Drops every character below '0' (48), which removes the three zero bytes
                    // each pair added and also spaces, line breaks and most punctuation; pairs
                    // "41", "0A", "42" give "AB".
                    if (Convert.ToInt32(c) >= 48)
                    {
                        sb.Append(c);
                    }
                }
            }

            return sb.ToString();
        }
    }
}
