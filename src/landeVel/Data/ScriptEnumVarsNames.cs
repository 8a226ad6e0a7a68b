namespace iIDsyntax.ScriptDecodeAndSyntaxChecker
{
    /// <summary>
    /// Operand codes of the Branch options (BranchOptions): byte [0] is always FixedValue, byte [1]
    /// is the target step (0..153, Constants.MaxCommands) or one of the two register codes.
    /// The values are a choice: FixedValue 0x00, and register codes above every step number;
    /// the checker (CheckerFunctions.GetCheckList) reads both register codes as having no fixed
    /// successor.
    /// </summary>
    public enum ScriptEnumVarsNames : byte
    {
        FixedValue = 0x00,
        W1Register = 0xFE,
        W2Register = 0xFF
    }
}
