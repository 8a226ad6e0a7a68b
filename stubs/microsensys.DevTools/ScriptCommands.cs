// Stand-in for the reader maker's DevTools library: the script command codes that the button
// panels send. The values are the codes in src/landeVel/CommandList.cs.
using System;

namespace microsensysDevTools
{
    public static class ScriptCommands
    {
        public const UInt32 ReadReaderID = 0x0210_10FF;
        public const UInt32 SelectantenA = 0x0210_22FF;
        public const UInt32 SoftwareReset = 0x0210_26FF;
        public const UInt32 GetHardwareInfo = 0x0210_28FF;
        public const UInt32 GetDateTime = 0x0210_36FF;
        public const UInt32 StopScript = 0x0210_38FF;
        public const UInt32 Bluetooth = 0x0210_3AFF;
        public const UInt32 GetTrigger = 0x0210_3EFF;
        public const UInt32 SpecialTrigger = 0x0210_44FF;

        public const UInt32 UHF_EPC = 0x0230_10FF;
        public const UInt32 UHF_ReadWords = 0x0230_12FF;
        public const UInt32 UHF_WriteWord = 0x0230_14FF;
        public const UInt32 UHF_Temperature = 0x0230_B0FF;
        public const UInt32 UHF_GetSensor = 0x0230_C0FF;

        public const UInt32 Wait = 0x02D0_12FF;
        public const UInt32 Branch = 0x02D0_16FF;
        public const UInt32 IFBranch = 0x02D0_18FF;
        public const UInt32 SetWorkingRegister = 0x02D0_1AFF;
        public const UInt32 ModifyWorkingRegister = 0x02D0_1CFF;
        public const UInt32 DataStackBuffer = 0x02D0_2AFF;
        public const UInt32 Convert = 0x02D0_2CFF;
        public const UInt32 Replace = 0x02D0_2EFF;
        public const UInt32 Separator = 0x02D0_2FFF;
        public const UInt32 BTEject = 0x02D0_30FF;
        public const UInt32 FInd_and_Replace = 0x02D0_32FF;
    }

    public static class sydaRel_SCRIPT
    {
        /// <summary>
        /// The commands that end or redirect the script's flow.
        /// </summary>
        public enum scrCode : uint
        {
            SoftwareReset = ScriptCommands.SoftwareReset,
            StopScript = ScriptCommands.StopScript,
            Branch = ScriptCommands.Branch,
            IFBranch = ScriptCommands.IFBranch,
            Menu = 0x02D0_24FF,
        }
    }
}
