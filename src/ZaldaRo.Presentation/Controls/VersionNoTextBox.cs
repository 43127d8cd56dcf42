using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZaldaRo.Presentation.Controls
{
	/// <summary>
	/// Text box that accepts only digit keys, the editing and navigation keys listed below and,
	/// when AllowWildChars is set, '*'.
	/// </summary>
	public class VersionNoTextBox:TextBox
	{
		List<int> validChars;
		List<Keys> validKeys;

		private bool _allowWildChars = false;
		private int _defaultValue = 0;

		public VersionNoTextBox()
		{
			RefreshKeys();
		}

		public int DefaultValue
		{
			get
			{
				return _defaultValue;
			}
			set
			{
				_defaultValue = value;
			}
		}

		public bool AllowWildChars
		{
			get
			{
				return _allowWildChars;
			}
			set
			{
				_allowWildChars = value;
				// The key lists are rebuilt so a change to AllowWildChars applies from the next
				// key press.
				RefreshKeys();
			}
		}


		protected void RefreshKeys()
		{			
			this.validKeys = new List<Keys>();
			validKeys.Add(Keys.Delete);
			validKeys.Add(Keys.Back);
			validKeys.Add(Keys.Left);
			validKeys.Add(Keys.Right);
			validKeys.Add(Keys.Home);
			validKeys.Add(Keys.End);
			validKeys.Add(Keys.NumPad0);
			validKeys.Add(Keys.NumPad1);
			validKeys.Add(Keys.NumPad2);
			validKeys.Add(Keys.NumPad3);
			validKeys.Add(Keys.NumPad4);
			validKeys.Add(Keys.NumPad5);
			validKeys.Add(Keys.NumPad6);
			validKeys.Add(Keys.NumPad7);
			validKeys.Add(Keys.NumPad8);
			validKeys.Add(Keys.NumPad9);

			this.validChars = new List<int>();

			this.validChars.Add(Convert.ToInt32('1'));
			this.validChars.Add(Convert.ToInt32('2'));
			this.validChars.Add(Convert.ToInt32('3'));
			this.validChars.Add(Convert.ToInt32('4'));
			this.validChars.Add(Convert.ToInt32('5'));
			this.validChars.Add(Convert.ToInt32('6'));
			this.validChars.Add(Convert.ToInt32('7'));
			this.validChars.Add(Convert.ToInt32('8'));
			this.validChars.Add(Convert.ToInt32('9'));
			this.validChars.Add(Convert.ToInt32('0'));

			// '*' is let through by its keys: the keypad multiply key, or the 8 on the digit row with Shift.
			if (_allowWildChars)
				validKeys.AddRange(new Keys[] { Keys.Multiply, Keys.D8 });
		}


		
		protected override void OnKeyDown(KeyEventArgs e)
		{
 			base.OnKeyDown(e);

			// A key press is dropped when it is not an allowed character, or Shift is held, and it
			// is not one of the editing keys. Holding Shift therefore blocks the shifted symbols
			// on the digit row, all but the '*' on the 8 when AllowWildChars is set.
			if (!this.validChars.Contains(e.KeyValue) || e.Shift)
				if (!this.validKeys.Contains(e.KeyCode))
					e.SuppressKeyPress = true;
		}

		/// <summary>
		/// Only a text of exactly "*" is replaced. A '*' mixed with digits is left as it is.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			// If a wild char is entered when wild chars are not allowed
			// the object will default to it's default value.
			if (this.Text == "*" && !AllowWildChars)
				this.Text = _defaultValue.ToString();

			// Otherwise business as usual
			base.OnTextChanged(e);
		}
	}
}
