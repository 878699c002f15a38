/*
 * Dispatches print events for one printer to registered handlers on a dedicated background thread.
 * ProcessEvent matches each event row to a handler, by message ID for printer events or by job ID
 * and then message ID for job events. It then queues the event with its handler and signals the
 * thread, so the caller never waits for a handler to run. The thread sleeps on a shutdown event
 * and a data event, and on each wake drains the whole queue, firing handlers one after another.
 * Dispose or StopHandlingEvents raises the shutdown flag and event to end the thread.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Security.Principal;

using Maestro.Interface;
using Maestro.Library;
using Maestro.Library.Networking;

namespace Maestro.Interface
{
	internal class EventMonitorSettings : IDisposable
	{
		/// <summary>
		/// These are indexes into _waitHandles and match what WaitAny returns; when both events are
		/// set, WaitAny reports the lowest index, so shutdown wins over pending data.
		/// </summary>
		private const int             EVENT_SHUTDOWN        = 0;
		private const int             EVENT_DATA_AVAILABLE  = 1;
		
		private bool                  _alreadyDisposed      = false;

		private Thread                _eventHandlerThread   = null;
		private bool                  _shuttingDown         = false;
		
		private string                _computerName         = null;
		private string                _printerName          = null;

		/// <summary>
		/// Filled by ProcessEvent and emptied by the event thread; every enqueue and dequeue
		/// happens under a lock on the queue itself.
		/// </summary>
		private Queue<EventCallbackCache> _eventCallbacksQueue  = new Queue<EventCallbackCache>();

		private EventWaitHandle[]     _waitHandles          = new EventWaitHandle[2];
		private AutoResetEvent        _shutdownEvent        = new AutoResetEvent(false);
		/// <summary>
		/// Because the event is auto-reset, several Sets before the thread waits wake it only once,
		/// which is enough because each wake drains the whole queue.
		/// </summary>
		private AutoResetEvent        _dataAvailableEvent   = new AutoResetEvent(false);

		/// <summary>
		/// Keyed by the PrinterEvent value as an int, which ProcessEvent compares with the row's
		/// MessageID; there is one handler per event, and registering again replaces it.
		/// </summary>
		private Dictionary<int, PrinterEventHandler> _printerEventMap = new Dictionary<int, PrinterEventHandler>();

		// Map the job ID to a list of handlers.
		private Dictionary<uint, Dictionary<int, JobEventHandler>> _jobEventMap = new Dictionary<uint, Dictionary<int, JobEventHandler>>();

		//--------------------------------------------------------------------------
		#region Internal Methods

		//------------------------------------------------------
		internal EventMonitorSettings(string printerName)
		{
			_printerName = printerName;

			// For a name such as \\SERVER\LaserJet, the leading slashes are trimmed and the rest
			// splits into SERVER and LaserJet, giving the computer name SERVER in upper case. Any
			// other shape, such as a deeper path or no double backslash, falls back to the local
			// host name.
			if (printerName.Contains(@"\\"))
			{
				// trim off the slashes
				char[] seperator = {'\\'};
				string trimmed = printerName.TrimStart(seperator);

				// Now break it up.
				string[] components = trimmed.Split(seperator);

				if (components.Length == 2)
				{
					_computerName = components[0].ToUpperInvariant();
				}
				else
				{
					_computerName = EventMonitor.LocalHostName;
				}
			}
			else
			{
				_computerName = EventMonitor.LocalHostName;
			}

			// The slot order must match the EVENT_ constants, since the result of WaitAny is
			// compared with them.
			_waitHandles[EVENT_SHUTDOWN] = _shutdownEvent;
			_waitHandles[EVENT_DATA_AVAILABLE] = _dataAvailableEvent;

			_eventHandlerThread = new Thread(EventHandlerThreadProc);
			// As a background thread, it does not keep the process alive if shutdown is never
			// signalled.
			_eventHandlerThread.IsBackground = true;
			_eventHandlerThread.Start();
		}

		//------------------------------------------------------
		public void Dispose()
		{
			// Dispose of unmanaged resources.
			Dispose(true);
			// Suppress finalization.
			GC.SuppressFinalize(this);
		}

		~EventMonitorSettings()
		{
			Dispose(false);
		}

		/// <summary>
		/// Only an explicit Dispose signals the thread; the finalizer path passes false and merely
		/// marks the object disposed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if(!this._alreadyDisposed)
			{
				// If disposing equals true, dispose all managed
				// and unmanaged resources.
				if(disposing)
				{
					// Dispose managed resources.
					_shuttingDown = true;
					// The flag ends the outer loop once the current drain finishes, and the event
					// wakes the thread if it is waiting.
					_shutdownEvent.Set();
				}

				// Note disposing has been done.
				_alreadyDisposed = true;
			}
		}


		internal string ComputerName
		{
			get
			{
				return _computerName;
			}
		}

		internal string PrinterName
		{
			get
			{
				return _printerName;
			}
		}

		/// <summary>
		/// Stops the thread the same way Dispose does, but leaves the object undisposed, so a later
		/// Dispose still runs its own path.
		/// </summary>
		internal void StopHandlingEvents()
		{
			_shuttingDown = true;
			_shutdownEvent.Set();
		}
		#endregion  // Internal Methods

		//--------------------------------------------------------------------------
		#region Private Methods

		private void EventHandlerThreadProc()
		{
			while (!_shuttingDown)
			{
				int eventResult = WaitHandle.WaitAny(_waitHandles);

				if (eventResult == EVENT_SHUTDOWN)
				{
					return;
				}
				else if (eventResult == EVENT_DATA_AVAILABLE)
				{
					// The count is read without the lock only to decide whether to keep looping;
					// it is checked again under the lock because Dequeue throws on an empty queue.
					while (_eventCallbacksQueue.Count > 0)
					{
						EventCallbackCache eventData = null;

						lock(_eventCallbacksQueue)
						{
							if (_eventCallbacksQueue.Count > 0)
							{
								eventData = _eventCallbacksQueue.Dequeue();
							}
						}

						if (eventData != null)
						{
							// FireEvent catches handler exceptions itself; this catch logs
							// anything else, so one bad event never stops the thread.
							try
							{
								eventData.FireEvent();
							}
							catch (Exception e)
							{
								if (EventMonitor.TraceLevelSwitch.TraceError)
								{
									Trace.TraceError("EventMonitorSettings.EventHandlerThreadProc    Exception Message: {0}\n", e.Message);
								}
							}

						}  // If there's a valid event.

					};  // Event Loop

				}

			}; // Shutdown/Thread Loop

		}

		#endregion  // Private Methods

		//--------------------------------------------------------------------------

		//--------------------------------------------------------------------------
		#region Internal Methods

		internal void AddPrinterMonitoring(PrinterEvent printerEvent, PrinterEventHandler printerEventHandler)
		{
			lock(_printerEventMap)
			{
				_printerEventMap[(int)printerEvent] = printerEventHandler;
			}
		}

		internal void RemovePrinterMonitoring(PrinterEvent printerEvent)
		{
			lock(_printerEventMap)
			{
				if (_printerEventMap.ContainsKey((int)printerEvent))
				{
					_printerEventMap.Remove((int)printerEvent);
				}
			}
		}

		internal void RemovePrinterMonitoring()
		{
			lock(_printerEventMap)
			{
				_printerEventMap.Clear();
			}
		}


		internal void AddJobMonitoring(uint jobID, JobEvent jobEvent, JobEventHandler jobEventHandler)
		{
			lock(_jobEventMap)
			{
				Dictionary<int, JobEventHandler> eventHandlers;
				
				// The per-job dictionary is created on the first registration for that job; the
				// indexer below then adds or replaces the handler for the event.
				if (!_jobEventMap.TryGetValue(jobID, out eventHandlers))
				{
					eventHandlers = new Dictionary<int, JobEventHandler>();
					_jobEventMap.Add(jobID, eventHandlers);
				}

				eventHandlers[(int)jobEvent] = jobEventHandler;
			}
		}

		internal void RemoveJobMonitoring(uint jobID, JobEvent jobEvent)
		{
			lock(_jobEventMap)
			{
				Dictionary<int, JobEventHandler> eventHandlers;
				
				if (_jobEventMap.TryGetValue(jobID, out eventHandlers))
				{
					if (eventHandlers.ContainsKey((int)jobEvent))
					{
						eventHandlers.Remove((int)jobEvent);
					}

					// An emptied job entry is removed so that HasEvents counts only jobs that
					// still have handlers.
					if (eventHandlers.Count == 0)
					{
						_jobEventMap.Remove(jobID);
					}
				}
			}
		}

		internal void RemoveJobMonitoring(uint jobID)
		{
			lock(_jobEventMap)
			{
				if (_jobEventMap.ContainsKey(jobID))
				{
					_jobEventMap.Remove(jobID);
				}
			}
		}



		/// <summary>
		/// This posts the event onto the queue that should process its event and then moves on.
		/// Thereby eliminating the issues with waiting for the previous event callback to complete.
		/// To accomplish this and Event Thread is used.
		/// </summary>
		internal void ProcessEvent(string printerName, NetworkDataSet.EventsRow eventRow)
		{
			// Rows of any other category are ignored, and a row with no registered handler is
			// dropped without a callback.
			if (eventRow.Category == "Printer")
			{
				if (EventMonitor.TraceLevelSwitch.TraceVerbose)
				{
					Trace.TraceInformation("\n   Printer event:  Printer '{0}'  Msg ID '{1}'  Msg: {2}\n", eventRow.PrinterName, eventRow.MessageID, eventRow.Message);  
				}

				lock(_printerEventMap)
				{
					PrinterEventHandler printerEventHandler;

					if (_printerEventMap.TryGetValue(eventRow.MessageID, out printerEventHandler))
					{
						// Found a handler so add it to the event queue for processing.
						PrinterEventInfo printerEventInfo = new PrinterEventInfo(eventRow);

						lock(_eventCallbacksQueue)
						{
							// The queue lock is taken inside the map lock, while the thread takes
							// only the queue lock, so the two never wait on each other in opposite
							// order.
							_eventCallbacksQueue.Enqueue(new EventCallbackCache(printerEventInfo, printerEventHandler, null));
						}

						// kick off the event thread.
						_dataAvailableEvent.Set();
					}						
				}
			}
			else if (eventRow.Category == "Job")
			{
				// JobID parses the "Job.ID" context value, so a missing or non-numeric value
				// throws out of ProcessEvent before any handler is looked up.
				JobEventInfo jobEventInfo = new JobEventInfo(eventRow);

				if (EventMonitor.TraceLevelSwitch.TraceVerbose)
				{
					Trace.TraceInformation("\n   Job event:  Printer '{0}'  Job ID '{1}'  Msg ID '{2}'  Msg: {3}\n", jobEventInfo.PrinterName, jobEventInfo.JobID, jobEventInfo.MessageID, jobEventInfo.Message);  
				}

				lock(_jobEventMap)
				{
					Dictionary<int, JobEventHandler> eventHandlers;

					// Find a collection of events on a single job.
					if (_jobEventMap.TryGetValue(jobEventInfo.JobID, out eventHandlers))
					{
						JobEventHandler jobEventHandler;

						// From the collection of events return the handler we have a message for.
						if (eventHandlers.TryGetValue(eventRow.MessageID, out jobEventHandler))
						{
							// send the information to the caller.
							JobEventInfo jobCallbackEventInfo = new JobEventInfo(eventRow);

							lock(_eventCallbacksQueue)
							{
								_eventCallbacksQueue.Enqueue(new EventCallbackCache(jobCallbackEventInfo, null, jobEventHandler));
							}

							// kick off the event thread.
							_dataAvailableEvent.Set();
						}									
					}
				}
			}
		}

		#endregion



		/// <summary>
		/// Pairs one event with the one handler that matches its kind; the other handler is null.
		/// </summary>
		private class EventCallbackCache
		{
			//--------------------------------------------------------------------------
			#region Local Data

			private EventInfo           _eventInfo;
			private PrinterEventHandler _printerEventHandler;
			private JobEventHandler     _jobEventHandler;

			#endregion
			//--------------------------------------------------------------------------

			//--------------------------------------------------------------------------
			#region Constructors, Destructors

			internal EventCallbackCache(EventInfo eventInfo, 
															PrinterEventHandler printerEventHandler, JobEventHandler jobEventHandler)
			{
				_eventInfo = eventInfo;
				_printerEventHandler = printerEventHandler;
				_jobEventHandler = jobEventHandler;
			}

			#endregion
			//--------------------------------------------------------------------------


			//--------------------------------------------------------------------------
			#region Local Methods

			internal void FireEvent()
			{
				// JobEventInfo derives from PrinterEventInfo, so the job test must come first;
				// otherwise job events would take the printer branch, whose handler is null for
				// them.
				if (_eventInfo is JobEventInfo)
				{
					try
					{
						_jobEventHandler((JobEventInfo)_eventInfo);
					}
					catch (Exception e)
					{
						if (EventMonitor.TraceLevelSwitch.TraceError)
						{
							Trace.TraceError("EventCallbackCache.FireEvent  JobEvent error.  Exception Message: {0}\n", e.Message);
						}
					}
				}
				else if (_eventInfo is PrinterEventInfo)
				{
					try
					{
						_printerEventHandler((PrinterEventInfo)_eventInfo);
					}
					catch (Exception e)
					{
						if (EventMonitor.TraceLevelSwitch.TraceError)
						{
							Trace.TraceError("EventCallbackCache.FireEvent  PrinterEvent error.  Exception Message: {0}\n", e.Message);
						}
					}
				}
			}

			#endregion
			//--------------------------------------------------------------------------
		}  // Private Class



		internal bool HasEvents()
		{
			// True while any printer or job handler is registered; the counts are read without
			// taking the map locks.
			return ((_printerEventMap.Count > 0) || (_jobEventMap.Count > 0)); 
		}
		
	}
}
