/*
 * Holds one fixed description string per script command, for tooltips and help text. Most constant
 * names match those in CommandList, which pairs a text with a command number by name. FreeCommand
 * has no counterpart there, and several CommandList entries, such as GetSetBaudrate, have no text
 * here. Every member is const, so the struct never needs an instance.
 */
using System;
using System.Linq;

namespace landeVel

{
    // Contains a description text of every Command used in the Tooltip and the help text.
    public struct CommandDescriptions
    {
        public const string FreeCommand = "Allows free input of a Command to be executed in Reader";
        public const string HF_ISO15693_UID = "Reads the UID of an ISO 15693 Transponder";
        public const string HF_ISO15693_ReadBlock = "Reads a Memory Block of an ISO 15693 Transponder";
        public const string HF_ISO15693_WriteBlock = "Writes a Memory Block of an ISO 15693 Transponder";
        public const string HF_ISO15693_SetReaderOption = "Sets the Option Flag to Read/Write a Memory Block of an ISO 15693 Transponder";
        /// <summary>
        /// The name ends in RWMultiBlock, while CommandList uses HF_ISO15693_RWMultiBlocks, so
        /// matching the two types by identical name does not pair these entries.
        /// </summary>
        public const string HF_ISO15693_RWMultiBlock = "Read/Write with single/multiple option of an ISO15693 Transponder";
        public const string HF_iIDG_UID = "Reads the UID of an sydaRel-G Transponder";
        public const string HF_iIDG_ROC = "Reads the RO Code of an sydaRel-G Transponder";
        public const string HF_iIDG_ReadBlock16 = "Reads a 16 Bytes Memory Block of an sydaRel-G Transponder";
        public const string HF_iIDG_WriteBlock16 = "Writes a 16 Bytes Memory Block of an sydaRel-G Transponder";
        public const string HF_iIDL_ROC = "Reads the RO Code of an sydaRel-L Transponder";
        public const string HF_iIDL_GetSensor = "Reads sensor data from a TELID® 2xx Transponder";
        public const string HF_ISO14443A_UID = "Reads the UID of an ISO 14443A Transponder";
        public const string HF_ISO14443B_UID = "Reads the UID of an ISO 14443B Transponder";
        /// <summary>
        /// Entries from here to I2cSendReceive match names whose CommandList numbers start with
        /// 0x0210. The UHF entries below match 0x0230, and the entries from Wait onward match
        /// 0x02D0.
        /// </summary>
        public const string ReadReaderID = "Reads the Reader ID information";
        public const string SelectAntenna = "Selects the Antenna used to perform the RFID communication";
        public const string Config_EEPROM = "Reads or writes in internal EEPROM";
        public const string SoftReset = "Resets the Device";
        public const string GetHardwareInfo = "Reads the Hardware Information";
        public const string SetOutput = "Sets the Outputs";
        public const string SetBuzzer = "Sets the Reader internal Buzzer";
        public const string SetLED = "Sets the LEDs";
        public const string SetVibrator = "Set the Reder internal Vibrator";
        public const string Display = "Shows data in the device Display";
        public const string TimeDate = "Reads the current internal device Date Time";
        /// <summary>
        /// Const strings are compiled into the code that reads them. After a text changes, other
        /// assemblies that use it show the new wording only once they are rebuilt.
        /// </summary>
        public const string StopScript = "Stops the Script and sets the device in DOC mode";
        public const string Bluetooth = "Enables/Disables Bluetooth";
        public const string GetTrigger = "Gets the Trigger status";
        public const string SpcTrigger = "Sends data to be recived by GetTrigger(Data)?";
        public const string I2cSendReceive = "Sends data over I2C interface (only for PBC)";
        public const string UHF_ReadEPCs = "Reads the EPC Code of an UHF Transponder";
        public const string UHF_ReadWords = "Reads Memory Words of an UHF Transponder";
        public const string UHF_WriteWord = "Writes a Word into the Memory of an UHF Transponder";
        public const string UHF_ReadTemp = "Reads a temperature value from a TELID® 41x Transponder";
        public const string UHF_GetSensorUhf = "Reads sensor data from a TELID® 4xx Transponder";
        public const string Wait = "Waits some delay time";
        public const string Branch = "Jumps to the selected command";
        public const string IfBranch = "Jumps to two different commands depending of condition";
        public const string SetWorkingRegister = "Sets the value of the Working Register";
        public const string ModifyWorkingRegister = "Increments/Decrements the value of the Working Register";
        public const string HostOutput = "Sends some bytes to a Host using a communication connection";
        public const string ShowMenu = "Shows a menu and allows to jump to up to 4 different commands";
        public const string SetSelectedMenuIndex = "Selects the selected Menu option";
        /// <summary>
        /// The embedded \n sequences break this text over four lines wherever it is displayed, with
        /// each format code on its own indented line.
        /// </summary>
        public const string WriteMPC = "Writes data into MPC Memory.\nType 16. Format:\n   0x10 -> HEX\n   0x11 -> ASCII";
        /// <summary>
        /// The 256-byte limit is stated only in this text; nothing in this struct enforces it.
        /// </summary>
        public const string StackBuffer = "Stores (or retreives) data into(/from) the internal StackBuffer (256Bytes max)";
        public const string Convert = "Converts sensor measurements raw data into ASCII ";
        public const string Replace = "Replaces a series of bytes from the next command in the view";
        public const string Separator = "Inserts text at defined intervals";
        public const string BtEject = "Toggles iOS Keyboard using a BT device connected in HID-Modus";
        /// <summary>
        /// This is the last entry. A new command needs a text here and a number in CommandList
        /// under the same name, following the pattern the other entries keep.
        /// </summary>
        public const string FindAndReplace = "Finds the given byte in the selected buffer and replaces it with another";

    }
}
