/*
 * Holds one error report: its ErrorType, a message and the computer it concerns, each freely set
 * and read through a property; the two strings stay null until assigned.
 */
using System;

using Maestro.Interface;
using Maestro.Library;

namespace Maestro.Interface
{
	public class ErrorInfo
	{
		private ErrorType  _errorType;
		private string     _message    = null;
		private string     _computerName = null;

		//--------------------------------------------------------------------------
		public ErrorType Type 
		{ 
			get { return _errorType; }
			set { _errorType = value; }
		}

		//--------------------------------------------------------------------------
		public string Message
		{ 
			get { return _message; }
			set { _message = value; }
		}

		//--------------------------------------------------------------------------
		public string ComputerName
		{
			get { return _computerName; }
			set { _computerName = value; }
		}
	}
}
