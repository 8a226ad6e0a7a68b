using System;
using System.Linq;
using System.Reflection;
using Xunit;

namespace landeVel.Tests
{
    public class CommandListTests
    {
        /// <summary>
        /// A frame starts with 01 (0x3000 layout) or 02 (v4 layout), and CommandControl rebuilds
        /// the command code with that marker in its top byte; a code with another top byte can't
        /// be framed and read back as itself.
        /// </summary>
        [Fact]
        public void EveryCodeCarriesItsFrameMarker()
        {
            var codes = typeof(CommandList).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsLiteral)
                .Select(f => (f.Name, Code: (uint)f.GetRawConstantValue()));

            Assert.All(codes, c => Assert.True(c.Code >> 24 == 0x01 || c.Code >> 24 == 0x02, c.Name));
        }
    }
}
