namespace ZaldaRo.Presentation
{
	/// <summary>
	/// Nested classes group the constants by the screen or feature that uses them.
	/// </summary>
	class Constants
	{
		public class ProjectFileEditor
		{
			/// <summary>
			/// Placeholder texts shown in the project file editor, written with angle brackets.
			/// </summary>
			public const string APP_DIR = "<AppDir>";
			public const string DATA_DIR = "<DataDir>";
			public const string REQUIRED_FILE = "<Required File>";
		} //ProjectFileEditor

		/// <summary>
		/// Strings used in help
		/// </summary>
		public class HelpStrings
		{
			/// <summary>
			/// Short description stating no help available
			/// </summary>
			public const string NO_HELP_AVAILABLE = "No help available";

			/// <summary>
			/// Long description stating no help available
			/// </summary>
			public const string NO_HELP_AVAILABLE_LONG = "There is no help text for this screen";

			/// <summary>
			/// Prompt to press F1 for detailed help
			/// </summary>
			public const string PRESS_F1 = "Press F1 for detailed help";
		} //HelpStrings
	} //Constants
}
