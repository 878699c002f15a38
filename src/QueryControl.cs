/*
 * Keeps the polling state for one computer and data type. GetNetworkDataSet queries the
 * print-management service through a proxy created on first use. It sends a filter whose
 * "sinceTime" moves forward to the LastUpdatedTimeUTC each reply carries, so every poll asks only
 * for data newer than the last one. ResetTimestamp sets it back to DateTime.MinValue, so the next
 * poll asks for everything. Proxy use is serialized by a lock, and a failed call discards the
 * proxy. A separate set of monitored printer names is kept under its own lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Security.Principal;

using Maestro.Interface;
using Maestro.Library;
using Maestro.Library.Networking;

namespace Maestro.Interface
{
	internal class QueryControl
	{
		//--------------------------------------------------------------------------
		#region Private Data

		private NetworkDataType _networkDataType;
		private string       _computerName;
		private Hashtable    _filterProperties    = new Hashtable();
		private bool         _queryRunning;
		private PrintManagerProxy _printManagerProxy = null;
		private object       _proxySyncObject     = new object();

		private List<string> _printersMonitored   = new List<string>();

		#endregion  // Private Data
		//--------------------------------------------------------------------------


		//--------------------------------------------------------------------------
		#region Constructors and Destructors

		internal QueryControl(string computerName, NetworkDataType networkDataType)
		{
			_computerName  = computerName;
			_networkDataType = networkDataType;
			_filterProperties["sinceTime"] = DateTime.MinValue;
		}

		internal void ResetTimestamp()
		{
			// Under the poll's lock, so a poll in progress cannot overwrite the reset afterwards.
			lock(_proxySyncObject)
			{
				_filterProperties["sinceTime"] = DateTime.MinValue;
			}
		}

		#endregion  // Constructors and Destructors
		//--------------------------------------------------------------------------


		//--------------------------------------------------------------------------
		#region Internal Properties

		internal string ComputerName
		{
			get
			{ 
				return _computerName; 
			}
			set
			{ 
				_computerName = value; 
			}
		}

		internal bool QueryRunning
		{
			get 
			{  
				return _queryRunning;  
			}
			set
			{ 
				_queryRunning = value;  
			}
		}

		#endregion  // Internal Properties
		//--------------------------------------------------------------------------


		//--------------------------------------------------------------------------
		#region Internal Methods

		internal DataSet GetNetworkDataSet()
		{
			DataSet retValue = null;

			// The lock keeps proxy creation, the query and the sinceTime update together, so
			// concurrent callers run one at a time and each sees the sinceTime left by the
			// previous call.
			lock(_proxySyncObject)
			{
				try
				{
					if (_printManagerProxy == null)
					{
						_printManagerProxy = new PrintManagerProxy(_computerName, 
																	PrintManagerProxy.UserCredentials.OldNetworkServices, 
																	false);
					}

					retValue = _printManagerProxy.GetNetworkDataSet(_networkDataType, _filterProperties);

					// extract from the retValue this property.  LastUpdatedTimeUTC
					if (retValue != null && retValue.ExtendedProperties.Contains("LastUpdatedTimeUTC"))
					{
						// The property holds the text of a 64-bit DateTime binary value;
						// FromBinary turns it back into the time that the next poll sends as
						// sinceTime.
						_filterProperties["sinceTime"] = DateTime.FromBinary(long.Parse(retValue.ExtendedProperties["LastUpdatedTimeUTC"].ToString()));
					}
				}
				catch (Exception)
				{
					// Dropping the proxy makes the next call build a new one, and the exception is
					// still rethrown to the caller.
					if (_printManagerProxy != null)
					{
						_printManagerProxy = null;
					}

					throw;
				}

			} // lock


			return retValue;
		}

		internal void AddPrinter(string printerName)
		{
			lock(_printersMonitored)
			{
				// Duplicate names are ignored, so the list acts as a set and its count is the
				// number of distinct printers.
				if (!_printersMonitored.Contains(printerName))
				{
					_printersMonitored.Add(printerName);
				}
			}
		}

		internal void RemovePrinter(string printerName)
		{
			lock(_printersMonitored)
			{
				if (_printersMonitored.Contains(printerName))
				{
					_printersMonitored.Remove(printerName);
				}
			}
		}

		internal int PrintersMonitored 
		{ 
			get 
			{ 
				return _printersMonitored.Count; 
			}
		}

		#endregion  // Internal Methods
	};
}
