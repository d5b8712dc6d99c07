/*
 * Parses the binary Windows shell link format just far enough to read the target paths in its
 * LinkInfo block. The constructor opens the file and creates a reader only when the file is longer
 * than the 0x4C-byte header; ReadData checks the header size, class identifier and flags, skips
 * the target ID list, reads the LinkInfo offsets and follows each non-zero one to a
 * zero-terminated string. IsValid turns true only when ReadData gets through that path, and
 * Dispose closes the reader and file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Accountancies.ApplicationServices.Services
{
    public class LnkReader : IDisposable
    {
        #region Constructors

        /// <summary>
        /// A file of 0x4C bytes or less leaves _br null, so ReadData throws rather than reading;
        /// the stream stays open until Dispose.
        /// </summary>
        public LnkReader(string lnkFileName)
        {
            _lnkFile = File.OpenRead(lnkFileName);
            if (_lnkFile.Length <= HeaderDefaultSize)
                return;
            _br = new BinaryReader(_lnkFile);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // _br is null for short files; disposing the BinaryReader also closes the stream, and
            // disposing a stream twice is allowed.
            _br?.Dispose();
            _lnkFile.Dispose();
        }

        #endregion

        #region Public methods

        public void ReadData()
        {
            try
            {
                if (_br == null)
                    throw new Exception("The reader cannot be empty.");
                if (_lnkFile == null)
                    throw new Exception("The file stream cannot be empty.");

                // The header size field must hold 0x4C, the fixed header length.
                var shellLinkHeader = _br.ReadInt32();
                if (shellLinkHeader != HeaderDefaultSize)
                    throw new Exception("Invalid lnk header size.");

                var readClassId = new Guid(_br.ReadBytes(0x10));
                if (readClassId != LnkClassId)
                    throw new Exception("Invalid lnk class identifier.");

                // Without HasLinkInfo, or with ForceNoLinkInfo, there are no paths to read; e.g.
                // flags 0x102 return here with IsValid still false, which LnkScanner skips.
                var linkFlags = (LnkDataFlagsEnum) _br.ReadInt32();
                if ((linkFlags & LnkDataFlagsEnum.HasLinkInfo) != LnkDataFlagsEnum.HasLinkInfo ||
                    (linkFlags & LnkDataFlagsEnum.ForceNoLinkInfo) == LnkDataFlagsEnum.ForceNoLinkInfo)
                    return;

                // After 4 + 16 + 4 = 24 bytes the reader is still inside the header; this jumps to
                // byte 76, where the target ID list begins.
                _lnkFile.Seek(HeaderDefaultSize, SeekOrigin.Begin);

                // LinkTargetIDList.IDListSize
                var skipLinkTargetIdList = _br.ReadInt16();
                // The ID list size counts the bytes after its own 2-byte field, so seeking forward
                // from here lands on LinkInfo.
                _lnkFile.Seek(skipLinkTargetIdList, SeekOrigin.Current);

                // Every LinkInfo offset read below is relative to this position, the start of the
                // LinkInfo structure.
                var linkInfoLocation = _lnkFile.Position;
                // Skips the LinkInfo size, header size and flags fields.
                _br.ReadInt32();
                _br.ReadInt32();
                _br.ReadInt32();

                var localPathOffset = 0;
                var commonPathOffset = 0;
                var networkShareInfoOffset = 0;

                // Skips the volume ID offset.
                _br.ReadInt32();
                localPathOffset = _br.ReadInt32();
                networkShareInfoOffset = _br.ReadInt32(); // (between these values, exists NetworkShareInfo offset)
                commonPathOffset = _br.ReadInt32();

                // The optional unicode local path
                var unicodeLocalPathOffset = 0;
                var unicodeCommonPathOffset = 0;
                unicodeLocalPathOffset = _br.ReadInt32();
                unicodeCommonPathOffset = _br.ReadInt32();

                // Each offset is followed only when positive; zero leaves the matching property
                // null.
                if (localPathOffset > 0)
                {
                    _lnkFile.Seek(linkInfoLocation + localPathOffset, SeekOrigin.Begin);
                    LocalPath = ReadString0(_br);
                }

                if (networkShareInfoOffset > 0)
                {
                    _lnkFile.Seek(linkInfoLocation + networkShareInfoOffset, SeekOrigin.Begin);
                    NetworkShareInfo = ReadString0(_br);
                }

                if (commonPathOffset > 0)
                {
                    _lnkFile.Seek(linkInfoLocation + commonPathOffset, SeekOrigin.Begin);
                    CommonPath = ReadString0(_br);
                }

                if (unicodeLocalPathOffset > 0)
                {
                    _lnkFile.Seek(linkInfoLocation + unicodeLocalPathOffset, SeekOrigin.Begin);
                    UnicodeLocalPath = ReadString0(_br);
                }

                if (unicodeCommonPathOffset > 0)
                {
                    _lnkFile.Seek(linkInfoLocation + unicodeCommonPathOffset, SeekOrigin.Begin);
                    UnicodeCommonPath = ReadString0(_br);
                }

                // ReadString0 swallows its own errors, so a truncated string yields a null
                // property and IsValid still becomes true.
                IsValid = true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads chars with the reader's default UTF-8 decoding until a zero char; any read
        /// failure, such as end of stream, returns null instead of throwing.
        /// </summary>
        private static string ReadString0(BinaryReader br)
        {
            try
            {
                var chars = new List<char>();
                var c = br.ReadChar();
                while (c != 0)
                {
                    chars.Add(c);
                    c = br.ReadChar();
                }

                return new string(chars.ToArray());
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region Properties

        public bool IsValid { get; private set; }
        public string LocalPath { get; private set; }
        public string NetworkShareInfo { get; private set; }
        public string CommonPath { get; private set; }
        public string UnicodeLocalPath { get; private set; }
        public string UnicodeCommonPath { get; private set; }

        #endregion

        #region Fields

        private const int HeaderDefaultSize = 0x4c;
        private static readonly Guid LnkClassId = new Guid("{00021401-0000-0000-C000-000000000046}");

        private readonly FileStream _lnkFile;
        private readonly BinaryReader _br;

        #endregion
    }
}
