namespace landeVel.CustomControls.OptionControls.Script
{
    using System;
	using System.Collections.Generic;
	using System.Windows;

	public partial class BranchOptions
    {
		#region PUBLIC CLASS OBJECT CONSTRUCTOR
        public BranchOptions()
        {

			InitializeComponent();
			// GroupName reaches across the whole window, so each instance gets its own group.
			radioButton_FixedValue.GroupName = radioButton_W1Register.GroupName = radioButton_W2Register.GroupName = Guid.NewGuid().ToString();
		}

        /// <summary>
        /// A null array leaves the default control state.
        /// </summary>
        public BranchOptions(byte[] _optionBytes) : this()
        {
			if (_optionBytes != null)
			{
				if (_optionBytes.Length != 2)
				{
					throw new Exception("Option bytes length not supported!");
				}

				// Only the second byte picks the target; the first byte is accepted without being
				// checked.
				switch (_optionBytes[1]) {
					case (byte)iIDsyntax.ScriptDecodeAndSyntaxChecker.ScriptEnumVarsNames.W2Register: // if W2 used
						radioButton_W2Register.IsChecked = true;
						break;

					case (byte)iIDsyntax.ScriptDecodeAndSyntaxChecker.ScriptEnumVarsNames.W1Register: // if W1 used
						radioButton_W1Register.IsChecked = true;
						break;

					default:
						// Any second byte that is not one of the two register codes is read as a
						// step number, so a step number equal to a register code loads as that
						// register.
						radioButton_FixedValue.IsChecked = true;
						byteUpDown_OpNumber.Value = _optionBytes[1];
						break;
				}
			}
		}
        #endregion //

        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

		private void byteUpDown_OpNumber_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// This also fires for the pointer shifts made by IncrementPointer and
			// DecrementPointer, so listeners see those as edits.
			OptionParameterChanged?.Invoke(this, GetOptionsBytes());
		}

		#region PUBLIC SCRIPT ACTION CHECK FUNCTION
		public byte[] GetOptionsBytes()
		{
			List<byte> l_byteList = new List<byte>();

			try
			{
				// add operand enum val
				l_byteList.Add((Byte)iIDsyntax.ScriptDecodeAndSyntaxChecker.ScriptEnumVarsNames.FixedValue);

				if (radioButton_FixedValue.IsChecked.Value)
				{
					// Throws when the up-down has no value, which makes the method return null
					// instead of a partial array.
					l_byteList.Add((Byte) byteUpDown_OpNumber.Value); // this makes it a number between 0 and 255
				}
				else
				{
					if (radioButton_W2Register.IsChecked.Value)
					{
						l_byteList.Add((Byte)iIDsyntax.ScriptDecodeAndSyntaxChecker.ScriptEnumVarsNames.W2Register);
					}
					if (radioButton_W1Register.IsChecked.Value)
					{
						l_byteList.Add((Byte)iIDsyntax.ScriptDecodeAndSyntaxChecker.ScriptEnumVarsNames.W1Register);
					}
				}
			}
			catch
			{
				// Callers get null rather than bytes whenever a radio button or the step number is
				// unset.
				return null;
			}

			return l_byteList.ToArray();
		}
		#endregion //

		#region PUBLIC SCRIPT ACTION POINTER CHANGE FUNCTIONS
		/// <summary>
		/// checks if pointer used in branch options and adjusts appropriately
		/// </summary>
		/// <param name="_currentInsertPoint">index where the insert happened</param>
		public void IncrementPointer(Int32 _currentInsertPoint)
		{
			// have to offset branch action by 1 since the insert position is just before the action is inserted - pushing the destination down
			if (byteUpDown_OpNumber.Value.Value >= _currentInsertPoint &&
				byteUpDown_OpNumber.Value + 1 <= byteUpDown_OpNumber.Maximum)
			{
				// this IF statement above ensures that the value can't go over the maximum
				byteUpDown_OpNumber.Value += 1;
			}
		}

		/// <summary>
		/// Called whenever scriptAction_IFstart is deleted - to adjust its self pointer if needed
		/// </summary>
		/// <param name="_currentDeletedPointer">Deleted index value</param>
		/// <param name="_selfIndex">The index this IF action is in the script</param>
		public void DecrementPointer(Int32 _currentDeletedPointer, Int32 _selfIndex)
		{
			// +1 offset deleted - since it has still not been deleted at the point of calling 

			// IF Pointer is ahead of deleted pointer - decrement active point
			if (byteUpDown_OpNumber.Value.Value >= _currentDeletedPointer &&
				byteUpDown_OpNumber.Value.Value - 1 != _selfIndex) // if pointer already is pointing to self - don't draw pointer decrement - as 0 val is IR_Read - will change the action to IR
			{
				if (byteUpDown_OpNumber.Value - 1 >= byteUpDown_OpNumber.Minimum) // guard against going below the minimum
				{
					byteUpDown_OpNumber.Value -= 1;
				}
			}
		}
		#endregion //


        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
			OptionParameterChanged?.Invoke(this, GetOptionsBytes());
		}
	}
}
