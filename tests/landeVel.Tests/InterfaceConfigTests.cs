/*
 * Builds a ScriptInfo with two header entries and one command frame, saves it as XML to a temp
 * file, loads it back and checks the name, the header count, the negative pointer and the header
 * and command bytes and type; the finally block deletes the file even when an assertion throws.
 */
using System;
using System.IO;
using landeVel.XML.InterfaceConfig;
using Xunit;
using Serializer = microsensys.DevTools.Serializer.XML;

namespace landeVel.Tests
{
    public class InterfaceConfigTests
    {
        /// <summary>
        /// RepairWindow saves and reloads the .xml layout through these classes: header entries
        /// and command frames must come back byte for byte.
        /// </summary>
        [Fact]
        public void XmlScriptReadsBackWhole()
        {
            ScriptInfo si = new ScriptInfo();
            si.Name = "Gate 1";
            si.Description = "two lines\nof text";
            // An unnamed header with pointer -1 beside one that points at command 0, so the test
            // shows a negative pointer is kept and not lost or turned into 0.
            si.Headers.Add(new HeaderInfo("", -1, new byte[] { 0x12, 0x34, 0x00, 0x01, 0x01, 0x00 }));
            si.Headers.Add(new HeaderInfo("start", 0, new byte[] { 0x00, 0x00, 0x00, 0x07 }));
            si.CMDs.Add(new CMDInfo("start", 0, 0x01410000, new byte[] { 0x01, 0x41, 0x02, 0xAA, 0xBB, 0x5A, 0xA5 }));

            // A new GUID for each run keeps repeated or parallel runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                Assert.True(Serializer.SaveToXML(file, si));
                Assert.True(Serializer.LoadFromXML(file, out ScriptInfo loaded));

                Assert.Equal("Gate 1", loaded.Name);
                Assert.Equal(2, loaded.Headers.Count);
                Assert.Equal(-1, loaded.Headers[0].CMDPointer);
                // Assert.Equal on two byte arrays compares their contents element by element, so
                // this checks the bytes themselves and not that the arrays are the same object.
                Assert.Equal(si.Headers[1].Data, loaded.Headers[1].Data);
                Assert.Equal("start", loaded.CMDs[0].Name);
                Assert.Equal(0x01410000, loaded.CMDs[0].Type);
                Assert.Equal(si.CMDs[0].Data, loaded.CMDs[0].Data);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
