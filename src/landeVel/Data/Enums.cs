namespace landeVel.Data.iIDscriptV5.iIDv3.Enums
{
    // Byte values of the Host Output options (HostOutputOptions): [0] effect type, [1] source,
    // [2] destination, [4] EOF.

    /// <summary>
    /// Effect type, byte [0]. Host_Output = 0x01 is a choice, taken from the examples in
    /// HostOutputOptions (01 00 01 00 00 10 04); the control never reads it back.
    /// </summary>
    public enum _effectType : byte
    {
        Host_Output = 0x01
    }

    /// <summary>
    /// Source, byte [1]: the values the control's own source check accepts.
    /// </summary>
    public enum _Source : byte
    {
        Internal_Register = 0x00,
        External_Data_Hex = 0x01,
        Internal_Register_RingBuffer = 0x02
    }

    /// <summary>
    /// Destination, byte [2]. The values are a choice: the combo index of comboBox_Destination, so
    /// each one is distinct and UART is 01 as in the control's examples.
    /// </summary>
    public enum DestinationType : byte
    {
        _DATA = 0x00,
        _UART = 0x01,
        _SPI = 0x02,
        _USB = 0x03,
        _I2C = 0x04,
        _Parallel = 0x05,
        _CAN_Command = 0x06,
        _Filesystem = 0x07,
        _CAN_Datalink = 0x08,
        _Bitbang = 0x09
    }

    /// <summary>
    /// EOF, byte [4]: the combo index of comboBox_EOF (None, Adhoc, Request).
    /// </summary>
    public enum _byteEOF : byte
    {
        None = 0x00,
        Adhoc = 0x01,
        Request = 0x02
    }
}
