/*
 * Wraps one events-table row as an event record, copying its message, message ID, category,
 * severity, computer and printer names when it is built. The context data string is kept as it is,
 * and derived classes read named values from it through GetContextData, which parses the string
 * once on the first lookup and reuses that parse afterwards. PrinterEventInfo exposes printer
 * details this way and derives a severity from the hexadecimal extended status flags.
 */
using Maestro.Interface;
using Maestro.Library;

namespace Maestro.Interface
{
	public class EventInfo
	{
		#region Protected Data

		protected string       _message              = null;
		protected int          _messageID            = 0;
		protected string       _category             = null;
		protected string       _severity             = null;

		protected string       _computerName         = null;
		protected string       _printerName          = null;
		protected string       _contextData          = null;

		#endregion  // Protected Data

		//--------------------------------------------------------------------------
		#region Protected Construction

		private ContextDataParser  _contextDataParser = null;

		//------------------------------------------------------
		internal EventInfo(NetworkDataSet.EventsRow eventsRow)
		{
			_message      = eventsRow.Message;
			_messageID    = eventsRow.MessageID;
			_category     = eventsRow.Category;
			_severity     = eventsRow.Severity;
			_computerName = eventsRow.ComputerName;
			_printerName  = eventsRow.PrinterName;

			// Reading a null column of a typed data row throws, so the check comes first and
			// _contextData stays null when the row has no context data.
			if ((!eventsRow.IsContextDataNull()))
			{
				_contextData = eventsRow.ContextData;
			}
		}

		#endregion Protected Construction

		//--------------------------------------------------------------------------
		#region Protected Methods

		protected string GetContextData(string name)
		{
			// The parser is built on the first lookup and cached for every later one; with no
			// context data nothing is cached and each call returns null.
			if (_contextDataParser == null)
			{
				// If the context data doesn't exist then just return a null.
				//
				if (_contextData == null)
				{
					return null;
				}

				_contextDataParser = new ContextDataParser(_contextData);
			}

			return _contextDataParser[name];
		}

		#endregion  // Protected Methods

		//--------------------------------------------------------------------------
		#region Public Properties

		public string ComputerName { get { return _computerName; } }
		public string Message      { get { return _message;      } }
		public int    MessageID    { get { return _messageID;    } }
		public string ContextData  { get { return _contextData;  } }

		#endregion  // Public Properties
	};


	public class PrinterEventInfo : EventInfo
	{
		internal PrinterEventInfo(NetworkDataSet.EventsRow eventsRow) : base(eventsRow)
		{
		}
		
		//--------------------------------------------------------------------------
		#region Public Properties

		public string PrinterName
		{
			get 
			{ 
				return _printerName;
			} 
		}

		public string PrinterGUID
		{ 
			get 
			{ 
				return GetContextData("Printer.GUID");
			} 
		}

		public string PrinterModel
		{ 
			get 
			{ 
				return GetContextData("Printer.Model");
			} 
		}

		public string PrinterPort
		{
			get 
			{ 
				return GetContextData("Printer.Port");
			}
		}

		public string PrinterDriverVersion
		{
			get 
			{ 
				return GetContextData("Printer.DriverVersion"); 
			}
		}
			
		public string PrinterStatus
		{
			get 
			{ 
				return GetContextData("Printer.Status"); 
			}
		}

		private uint PrinterStatusFlags
		{ 
			get	
			{ 
				// The flags are stored as hexadecimal digits, so "80000000" parses to 0x80000000;
				// a missing or non-hex value makes the parse throw.
				return uint.Parse(GetContextData("Printer.StatusFlags"), System.Globalization.NumberStyles.HexNumber);
			}
		} 

		private uint PrinterExtendedStatusFlags
		{
			get
			{ 
				return uint.Parse(GetContextData("Printer.ExtendedStatusFlags"), System.Globalization.NumberStyles.HexNumber); 
			}
		}

		///
		/// Due to the individual apps that we have this gets a little customized.
		///
	     public PrinterStatusSeverity PrinterStatusSeverity
		 {
			 get 
			 {
				 // Only the top two bits matter: bit 31 set gives Error, and bit 30 set without
				 // bit 31 gives Warning. For example, 0xC0000001 is Error, 0x40000010 is Warning
				 // and 0x00000010 is Normal. The flags are parsed again on each comparison.
				 if (PrinterExtendedStatusFlags >= 0x80000000)
					 return PrinterStatusSeverity.Error;
				else if (PrinterExtendedStatusFlags >= 0x40000000)
					return PrinterStatusSeverity.Warning;
				else
					return PrinterStatusSeverity.Normal;
			 }
		 }



		public string PrinterLocation
		{
			get 
			{ 
				return GetContextData("Printer.Location"); 
			}
		}

		public string PrinterComment
		{
			get 
			{ 
				return GetContextData("Printer.Comment"); 
			}
		}

		#endregion  // Public Properties
	};
}
