/*
 * Round-trips a three-command ScriptSave made by ScriptSave.Create through the XML serializer and
 * checks the commands, the header bytes, the big-endian pointer table and the header CRC.
 * LoaderCrc rebuilds the 638-byte block that the CRC covers from a loaded script and returns the
 * stored and the recomputed CRC, so every test compares the two. The last test edits a loaded
 * script by hand, recomputes its CRC and reloads it to check the stored CRC still matches the
 * recomputed one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using landeVel.XML;
using Xunit;
using ASCII = microsensys.DevTools.Converter.ASCII;
using Checksum = microsensys.DevTools.Checksum;
using HEXString = microsensys.DevTools.Converter.HEXString;
using Serializer = microsensys.DevTools.Serializer.XML;

namespace landeVel.Tests
{
    public class ScriptSaveTests
    {
        // A 0x3000 frame, a v4 frame of 310 bytes (so the next address needs its high byte), and
        // a free one.
        private static readonly (byte[] Bytes, uint Type, string Label, bool InputTextASCII)[] Cmds =
        {
            (Checksum.GetCRC16(new byte[] { 0x01, 0x41, 0x02, 0xAA, 0xBB }, true), 0x01410000u, "start", false),
            (Checksum.GetCRC16(new byte[] { 0x02, 0x00, 0x01, 0x32, 0xD0, 0x2A, 0xFF }.Concat(new byte[301]).ToArray(), true), 0x02D02AFFu, "", true),
            (Checksum.GetCRC16(new byte[] { 0x30, 0x31 }, true), 0u, "free", false),
        };

        /// <summary>
        /// Each test saves and reloads through here: both calls must report success, the test then
        /// works on the loaded object and not on the one it passed in, and the finally block
        /// removes the file even if an assertion throws.
        /// </summary>
        private static ScriptSave SaveAndLoad(ScriptSave _ss)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".script");
            try
            {
                Assert.True(Serializer.SaveToXML(file, _ss));
                Assert.True(Serializer.LoadFromXML(file, out ScriptSave loaded));
                return loaded;
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The stored CRC and the one RepairWindow's .script loader computes: header bytes after
        /// the CRC and the pointers, zero-padded to 622, the name padded with spaces to 638.
        /// </summary>
        private static (byte[] Stored, byte[] Computed) LoaderCrc(ScriptSave _ss)
        {
            // For the scripts here the header is 6 bytes: the CRC, then 00 03 01 00. Dropping the
            // CRC leaves 4 bytes, the three 4-byte pointers make 16, zeros fill up to 622, "Gate
            // 1" adds 6 to reach 628 and spaces fill up to 638.
            List<byte> bytes = new List<byte>(HEXString.ToByteArray(_ss.Header.HeaderInfo.BytesHEX));
            byte[] crc = bytes.GetRange(0, 2).ToArray();
            bytes.RemoveRange(0, 2);
            foreach (CMDPointer item in _ss.Header.PointerList)
                bytes.AddRange(HEXString.ToByteArray(item.BytesHEX));
            // The zero padding puts the name at offset 622 whatever the number of commands, as
            // long as the header and pointers stay within 622 bytes.
            while (bytes.Count < 622)
                bytes.Add(0x00);
            bytes.AddRange(ASCII.ToByteArray(_ss.Name));
            while (bytes.Count < 638)
                bytes.Add(0x20);
            // The stored CRC is the first two header bytes; the computed one is taken over the 638
            // bytes without them.
            return (crc, Checksum.GetCRC16(bytes.ToArray()));
        }

        [Fact]
        public void SavedScriptReadsBackWhole()
        {
            ScriptSave loaded = SaveAndLoad(ScriptSave.Create("Gate 1", Cmds));

            Assert.Equal("Gate 1", loaded.Name);
            Assert.Equal("Gate 1", loaded.ScrName.Name);
            Assert.Equal(Cmds.Length, loaded.Commands.CommandList.Count);
            for (int i = 0; i < Cmds.Length; i++)
            {
                CommandInfo cmd = loaded.Commands.CommandList[i];
                Assert.Equal(Cmds[i].Bytes, HEXString.ToByteArray(cmd.BytesHEX));
                // TypeHEX is kept as hex text, so parsing it in base 16 must give back the number,
                // for example 0x02D02AFF for the second command.
                Assert.Equal(Cmds[i].Type, Convert.ToUInt32(cmd.TypeHEX, 16));
                Assert.Equal(Cmds[i].Label, cmd.Label);
                Assert.Equal(Cmds[i].InputTextASCII, cmd.InputTextASCII);
            }
        }

        [Fact]
        public void HeaderAndPointersAreWhatRepairWindowReads()
        {
            ScriptSave loaded = SaveAndLoad(ScriptSave.Create("Gate 1", Cmds));

            byte[] header = HEXString.ToByteArray(loaded.Header.HeaderInfo.BytesHEX);
            // Skipping the two CRC bytes, the rest of the header must be 00 03 01 00 for these
            // three commands.
            Assert.Equal(new byte[] { 0x00, 0x03, 0x01, 0x00 }, header.Skip(2).ToArray());
            Assert.Equal(3, loaded.Header.HeaderInfo.NumCMDs);

            // Addresses 0, 7, 7 + 310 = 0x013D; address and length big-endian.
            Assert.Equal(new[] { "00 00 00 07", "00 07 01 36", "01 3D 00 04" }, loaded.Header.PointerList.Select(p => p.BytesHEX));
            // GetBytes must give the 6 header bytes, CRC included, followed by the pointers in
            // list order: 6 + 3 × 4 = 18 bytes.
            Assert.Equal(header.Concat(new byte[] { 0x00, 0x00, 0x00, 0x07, 0x00, 0x07, 0x01, 0x36, 0x01, 0x3D, 0x00, 0x04 }), loaded.Header.GetBytes());
        }

        [Fact]
        public void CrcIsTheOneRepairWindowChecks()
        {
            ScriptSave loaded = SaveAndLoad(ScriptSave.Create("Gate 1", Cmds));

            var (stored, computed) = LoaderCrc(loaded);
            // The CRC is kept twice, as the first two bytes of BytesHEX and as the separate CRC
            // text; these two checks show that both hold the recomputed value.
            Assert.Equal(computed, stored);
            Assert.Equal(HEXString.FromByteArray(computed, " "), loaded.Header.HeaderInfo.CRC);
            // The reader's CRC-16 (reflected 0x8408, start 0xFFFF, no final XOR) of these 638 bytes.
            Assert.Equal("65 D4", loaded.Header.HeaderInfo.CRC);
        }

        [Fact]
        public void ScriptResavedByRepairWindowShowsNoCrcError()
        {
            ScriptSave ss = SaveAndLoad(ScriptSave.Create("Gate 1", Cmds));

            // RepairWindow.SaveFile after the middle command is removed: pointers rebuilt, the
            // count set, the CRC taken over GetBytes and written back into BytesHEX.
            ss.Commands.CommandList.RemoveAt(1);
            ss.Header.PointerList.Clear();
            int cmdPointer = 0;
            foreach (CommandInfo cinf in ss.Commands.CommandList)
            {
                // Each pointer's address is the sum of the lengths before it, so once the middle
                // frame is removed the 7-byte frame sits at 0 and the 4-byte one at 7.
                CMDPointer point = new CMDPointer(ss.Header.PointerList.Count, cmdPointer, HEXString.ToByteArray(cinf.BytesHEX).Length);
                ss.Header.PointerList.Add(point);
                cmdPointer += point.Length;
            }
            ss.Header.HeaderInfo.NumCMDs = ss.Header.PointerList.Count;
            // The same block that LoaderCrc builds, now with two pointers: 4 header bytes and 8
            // pointer bytes before the zero padding.
            List<byte> buffer = new List<byte>(ss.Header.GetBytes());
            buffer.RemoveRange(0, 2);
            while (buffer.Count < 622)
                buffer.Add(0x00);
            // ScrName.Name is used here and Name in LoaderCrc; the first test shows both hold
            // "Gate 1" after loading.
            buffer.AddRange(ASCII.ToByteArray(ss.ScrName.Name));
            while (buffer.Count < 638)
                buffer.Add(0x20);
            ss.Header.HeaderInfo.CRC = HEXString.FromByteArray(Checksum.GetCRC16(buffer.ToArray()), " ");
            // BytesHEX begins with the CRC as five characters, such as "65 D4". Substring(5) keeps
            // the text from the space before the third byte onward, so putting the new CRC text in
            // front replaces only the first two bytes.
            ss.Header.HeaderInfo.BytesHEX = ss.Header.HeaderInfo.CRC + ss.Header.HeaderInfo.BytesHEX.Substring(5, ss.Header.HeaderInfo.BytesHEX.Length - 5);

            ScriptSave reloaded = SaveAndLoad(ss);
            var (stored, computed) = LoaderCrc(reloaded);
            Assert.Equal(computed, stored);
            // The reloaded script must carry the count set before saving, 2 after the removal.
            Assert.Equal(2, reloaded.Header.HeaderInfo.NumCMDs);
        }
    }
}
