/*
 * Assigns a 32-bit number to each script command, named after the matching CommandDescriptions
 * text where one exists. The numbers fall into groups by their upper 16 bits. The HF transponder
 * commands start with 0x01 and end in 0000. The device, UHF and flow-control commands share the
 * prefixes 0x0210, 0x0230 and 0x02D0, and all of them end in FF. The underscores are only digit
 * separators and do not change any value.
 */
using System;

namespace landeVel
{
    // Lists all the command numbers, to make useability analysis easier.
    public struct CommandList
    {
        /// <summary>
        /// Within this group only the second byte differs, and the entries are not in numeric
        /// order; for example, 0x0121_0000 comes after 0x0161_0000.
        /// </summary>
        public const UInt32 HF_ISO15693_UID = 0x0120_0000;
        public const UInt32 HF_ISO15693_ReadBlock = 0x0141_0000;
        public const UInt32 HF_ISO15693_WriteBlock = 0x0161_0000;
        public const UInt32 HF_ISO15693_SetReaderOption = 0x0121_0000;
        public const UInt32 HF_ISO15693_RWMultiBlocks = 0x0164_0000;
        public const UInt32 HF_iIDG_UID = 0x01B1_0000;
        public const UInt32 HF_iIDG_ROC = 0x0190_0000;
        public const UInt32 HF_iIDG_ReadBlock16 = 0x0193_0000;
        public const UInt32 HF_iIDG_WriteBlock16 = 0x0192_0000;
        public const UInt32 HF_iIDL_ROC = 0x01A1_0000;
        public const UInt32 HF_iIDL_GetSensor = 0x01BD_0000;
        public const UInt32 HF_ISO14443A_UID = 0x01C8_0000;
        public const UInt32 HF_ISO14443B_UID = 0x01CB_0000;
        /// <summary>
        /// Within the 0x0210 group the third byte mostly rises in steps of two, starting from 0x10
        /// here. GetSetHoppingStep at 0x1D and the jumps from 0x44 to 0x4A and from 0x4A to 0x80
        /// break that step.
        /// </summary>
        public const UInt32 ReadReaderID = 0x0210_10FF;
        public const UInt32 GetSetBaudrate = 0x0210_12FF;
        public const UInt32 GetSetRfState = 0x0210_14FF;
        public const UInt32 GetSetPower = 0x0210_16FF;
        public const UInt32 GetSetQ = 0x0210_1AFF;
        public const UInt32 GetSetAutoHop = 0x0210_1CFF;
        public const UInt32 GetSetHoppingStep = 0x0210_1DFF;
        public const UInt32 GetSetFilterProfile = 0x0210_1EFF;
        public const UInt32 GetSetOptionFlag = 0x0210_20FF;
        public const UInt32 SelectAntenna = 0x0210_22FF;
        public const UInt32 Config_EEPROM = 0x0210_24FF;
        public const UInt32 SoftReset = 0x0210_26FF;
        public const UInt32 GetHardwareInfo = 0x0210_28FF;
        public const UInt32 DeviceOff = 0x0210_2AFF;
        public const UInt32 ReadWriteDataMemory = 0x0210_2CFF;
        public const UInt32 SetOutput = 0x0210_2EFF;
        public const UInt32 SetBuzzer = 0x0210_30FF;
        public const UInt32 SetLED = 0x0210_32FF;
        public const UInt32 Display = 0x0210_34FF;
        public const UInt32 TimeDate = 0x0210_36FF;
        public const UInt32 StopScript = 0x0210_38FF;
        public const UInt32 Bluetooth = 0x0210_3AFF;
        public const UInt32 GetAccustate = 0x0210_3CFF;
        public const UInt32 GetTrigger = 0x0210_3EFF;
        public const UInt32 AutoOffUhf = 0x0210_40FF;
        public const UInt32 GetInternalSensor = 0x0210_42FF;
        public const UInt32 SpcTrigger = 0x0210_44FF;
        public const UInt32 SetVibrator = 0x0210_4AFF;
        public const UInt32 I2cSendReceive = 0x0210_80FF;
        public const UInt32 SpcSetPCanAddress = 0x0210_82FF;
        /// <summary>
        /// The UHF group restarts the third byte at 0x10 under its own 0x0230 prefix, so its values
        /// never equal the 0x0210 entries with the same third byte.
        /// </summary>
        public const UInt32 UHF_ReadEPCs = 0x0230_10FF;
        public const UInt32 UHF_ReadWords = 0x0230_12FF;
        public const UInt32 UHF_WriteWord = 0x0230_14FF;
        public const UInt32 UHF_Kill = 0x0230_16FF;
        public const UInt32 UHF_Lock = 0x0230_18FF;
        public const UInt32 UHF_Access = 0x0230_1AFF;
        public const UInt32 UHF_BlockWrite = 0x0230_1CFF;
        public const UInt32 UHF_BlockErase = 0x0230_1EFF;
        public const UInt32 UHF_ReadTemp = 0x0230_B0FF;
        public const UInt32 UHF_GetSensorUhf = 0x0230_C0FF;
        public const UInt32 UHF_DirectCustomCommand = 0x0230_D0FF;
        public const UInt32 UHF_ExtendedDirectCommand = 0x0230_D2FF;
        public const UInt32 UHF_ISO18000_6C_Direct = 0x0230_D4FF;
        public const UInt32 Wait = 0x02D0_12FF;
        public const UInt32 Branch = 0x02D0_16FF;
        public const UInt32 IfBranch = 0x02D0_18FF;
        public const UInt32 SetWorkingRegister = 0x02D0_1AFF;
        public const UInt32 ModifyWorkingRegister = 0x02D0_1CFF;
        public const UInt32 HostOutput = 0x02D0_1EFF;
        public const UInt32 ShowMenu = 0x02D0_24FF;
        public const UInt32 SetSelectedMenuIndex = 0x02D0_26FF;
        public const UInt32 WriteMPC = 0x02D0_28FF;
        public const UInt32 StackBuffer = 0x02D0_2AFF;
        public const UInt32 Convert = 0x02D0_2CFF;
        public const UInt32 Replace = 0x02D0_2EFF;
        /// <summary>
        /// The value 0x2F keeps the list ascending between Replace at 0x2E and BtEject at 0x30, an
        /// odd step unlike its neighbours.
        /// </summary>
        public const UInt32 Separator = 0x02D0_2FFF;
        public const UInt32 BtEject = 0x02D0_30FF;
        /// <summary>
        /// Every value across the groups is distinct. A new command must take an unused number, or
        /// two names would share one value and code comparing against these constants could not
        /// tell them apart.
        /// </summary>
        public const UInt32 FindAndReplace = 0x02D0_32FF;
    }
}
