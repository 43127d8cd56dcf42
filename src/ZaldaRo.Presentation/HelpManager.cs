using System;

namespace ZaldaRo.Presentation
{
	/// <summary>
	/// Event to send a help request up.
	/// </summary>
	public static class HelpManager
	{
		/// <summary>
		/// Static event: a subscriber stays referenced until it unsubscribes.
		/// </summary>
		public static event HelpRequestedEventHandler HelpRequested;
		public delegate void HelpRequestedEventHandler(object sender, HelpRequestedEventArgs e);

		/// <summary>
		/// Throws the HelpRequested event
		/// </summary>
		/// <param name = "helpContext">Help Context to throw up</param>
		public static void RequestHelp(string helpContext)
		{
			// With no subscriber nothing happens; the sender is always null because the class is
			// static.
			if (HelpRequested != null)
				HelpRequested(null, new HelpRequestedEventArgs(helpContext));
		}
	}

	/// <summary>
	/// An event argument to send a help event request up.
	/// </summary>
	public class HelpRequestedEventArgs : EventArgs
	{
		/// <summary>
		/// Set once in the constructor and exposed read-only, so handlers cannot change the
		/// context.
		/// </summary>
		private string _helpContext;
		public HelpRequestedEventArgs(string helpContext) : base()
		{
			_helpContext = helpContext;
		}

		/// <summary>
		/// The contextual id for the help to requested
		/// </summary>
		public string HelpContext
		{
			get { return _helpContext; }
		}
	}
}
