using System;
using System.IO;
using System.Linq;

namespace PrilaDex.Tools
{
    /// <summary>
    /// Klasa pomocnicza dla klas pobierających obiekty typu <see cref="MemoryStream"/>
    /// </summary>
    public static class StreamUtilities
    {
        /// <summary>
        /// Funkcja czyta wskazany strumień i zwraca jego zawartość w postaci jednobajtowej tablicy
        /// </summary>
        /// <param name="input">Strumień</param>
        /// <returns>Binarna zawartość strumienia</returns>
        public static byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[4096];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                // Read may return fewer bytes than asked for, so the loop runs until it returns
                // zero and writes only the part that was read.
                while ((read = input.Read(buffer, 0, 4096)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Porównuje dwa strumienie i sprawdza czy sa ona równe (w sensie wykorzystania podawanych danych)
        /// </summary>
        /// <param name="stream1">Pierwszy strumień</param>
        /// <param name="stream2">Drugi strumień</param>
        /// <returns>0 jeżeli czaszawartość obu strumieni jest ekwiwalentna, wynik &lt; 0 jeżeli pierwszy strumień jest mniejszy od drugiego,
        /// wynik &gt; 0 w przeciwnym przypadku</returns>
        public static int StreamCompare(Stream stream1, Stream stream2)
        {
            // The same reference, or two nulls, counts as equal without reading anything.
            if (stream1 == stream2) return 0;

            if(stream1 != null && stream2==null) return 1;

            if (stream1==null && stream2!=null) return -1;

            // Both streams are disposed on return, so callers must not use them after the
            // comparison.
            using (stream1)
            using (stream2)
            {
                int result = 0;
                // Length is compared first, so a shorter stream always sorts lower; this needs
                // seekable streams.
                result = stream1.Length.CompareTo(stream2.Length);
                if (result != 0) return result;

                int byte1, byte2;
                do
                {
                    byte1 = stream1.ReadByte();
                    byte2 = stream2.ReadByte();
                  
                } while (byte1 == byte2 && byte1 != -1);

                // Gives the sign of the first differing byte.
                return byte1.CompareTo(byte2);
            }
        }

        /// <summary>
        /// Kopiuje zawartość strumienia wejściowego <paramref name="source"/> do docelowego strumienia <paramref name="target"/>
        /// </summary>
        /// <param name="source">Strumień wejściowy</param>
        /// <param name="target">Strumień docelowy</param>
        public static void CopyStream(Stream source, Stream target)
        {
            var byteBuffer = new byte[4096];
            int bytesRead = 0;
            // Copies from the current positions of both streams, in 4096-byte blocks, until source
            // returns zero.
            while ((bytesRead = source.Read(byteBuffer, 0, 4096)) > 0)
            {
                target.Write(byteBuffer, 0, bytesRead);
            }
        }
    }
}
