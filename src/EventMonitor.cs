/*
 * Polls print servers in the background and delivers their events to per-printer subscribers. Each
 * subscription creates or reuses an EventMonitorSettings keyed by printer name and registers that
 * printer with a QueryControl for its server. A one-shot timer queues a thread-pool GetEvents call
 * for each idle server that has printers. GetEvents fetches a DataSet and merges it into a pooled
 * NetworkDataSet, and ProcessEvents routes its rows to the matching settings. Failures go to
 * NotifyError, which classifies them before calling the ErrorHandler. A ReaderWriterLock guards
 * the server map and a monitor lock guards the printer map, and a volatile flag set by Dispose
 * stops the timer and the loops.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Threading;
using Maestro.Library;
using Maestro.Library.Networking;

namespace Maestro.Interface
{
	public enum PrinterEvent
	{
		/// <summary>
		/// Printer codes are explicit values in the 100s and job codes in the 200s, so changing a
		/// value changes what any stored or compared integer means.
		/// </summary>
		PrinterStatusChanged = 105,

			// Printer-specific events
		PrinterDeleted = 109,
		PrinterRenamed = 110,
		PrinterLocationChanged = 111,
		PrinterCommentChanged = 112,
		PrinterPortChanged = 113
	}

	public enum JobEvent
	{
			// Job-specific events
		JobStarted = 201,
		JobSent = 202,
		JobPrinted = 203,
		JobCancelled = 204,
		JobPaused = 205,
		JobResumed = 206,
		JobRestarted = 207,
		JobError = 208,
		JobSpooled = 209,
		JobCompleted = 210
	}

	/// <summary>
	/// Values rise with severity, from Normal at 0 to Error at 2.
	/// </summary>
	public enum PrinterStatusSeverity
	{
		Normal = 0,
		Warning = 1,
		Error = 2
	}


	public delegate void PrinterEventHandler(PrinterEventInfo printerEventInfo);
	public delegate void JobEventHandler(JobEventInfo jobEventInfo);

	/// <summary>
	/// Event Monitor that periodically polls for changes in the state
	/// of Printers or jobs known to the EventMonitor. Different clients
	/// designate the printers they are interested in. Events fired by
	/// the monitor will fire only if the relevant clients become aware
	/// of an event in printer or job status.
	/// </summary>
	public class EventMonitor : IDisposable
	{
		#region Private Variables

			// Lock Timeout
		private	const int	STANDARD_READER_LOCK_TIMEOUT	= 5000; // milliseconds
		/// <summary>
		/// A timed-out AcquireReaderLock or AcquireWriterLock throws, and every caller here traces
		/// that and goes on. The reader timeout is also reused as the ping timeout in NotifyError.
		/// </summary>
		private	const int	STANDARD_WRITER_LOCK_TIMEOUT	= 5000; // milliseconds

		/// <summary>
		/// The default level "2" is TraceLevel.Warning, so TraceError checks pass and TraceVerbose
		/// checks fail unless configuration raises the level.
		/// </summary>
		private static	TraceSwitch		_traceLevelSwitch = new TraceSwitch("MaestroInterfaceTraceLevelSwitch", "Maestro interface trace level switch", "2");

		internal static	TraceSwitch		TraceLevelSwitch
		{
			get
			{
				return _traceLevelSwitch;
			}
		}
		/// <summary>
		/// It is volatile so pool threads see the flag without taking a lock, and it is checked
		/// between rows and servers to cut loops short.
		/// </summary>
		private volatile	bool			_shuttingDown = false;	// set to true when disposed.
		/// <summary>
		/// Raised after each work item is queued and lowered in GetEvents' outer finally.
		/// </summary>
		private				int				_nQueryingThreads = 0;

		/// <summary>
		/// When null, failures are only traced and NotifyError does no network checks.
		/// </summary>
		private				ErrorHandler	_errorHandler = null;	// error handler for processing errors in the query

		/// <summary>
		/// Guards _queryControlList: the timer reads it, while AddToPrintServer and
		/// RemoveFromPrintServer write to it.
		/// </summary>
		private	ReaderWriterLock	_queryControlListLock = new ReaderWriterLock();
		/// <summary>
		/// Makes setting _shuttingDown and stopping the timer atomic with the timer's re-arm check,
		/// so the timer cannot restart after Dispose.
		/// </summary>
		private Object		_shutdownSyncObject = new Object();

		private	Dictionary<string, QueryControl> _queryControlList = new Dictionary<string, QueryControl>(StringComparer.CurrentCultureIgnoreCase);

		/// <summary>
		/// ProcessEvents looks entries up by ConstructFullPrinterName, so a key must be
		/// `\\server\printer` for remote printers and the bare name for the local host, or its
		/// events are never matched.
		/// </summary>
		private	Dictionary<string, EventMonitorSettings>	_printerControlList = new Dictionary<string, EventMonitorSettings>(StringComparer.CurrentCultureIgnoreCase);

		/// <summary>
		/// With AutoReset off, this is the pause from the end of one pass to the start of the next,
		/// not a fixed rate.
		/// </summary>
		private	const int		RefreshInterval = 1000;	// in ms

		private	System.Timers.Timer	_refreshTimer;	// timer that periodically queries for printer states.

		private	bool			_alreadyDisposed = false;	// flag to indicate dispose has been called.

		/// <summary>
		/// Created once in the constructor and reused for every queued work item.
		/// </summary>
		private	WaitCallback	_threadPoolCallBack;

		/// <summary>
		/// Computed once per process and compared case-insensitively in ConstructFullPrinterName.
		/// </summary>
		internal	static readonly string		LocalHostName = Dns.GetHostName().ToUpperInvariant();

		#endregion


		/// <summary>
		/// Write-only; a new assignment replaces the previous handler, and null turns notification
		/// off.
		/// </summary>
		public ErrorHandler	ErrorHandler
		{
			set
			{
				_errorHandler = value;
			}
		}

		/// <summary>
		/// Polling starts at once: the first tick comes after RefreshInterval and does nothing
		/// until a subscription adds a server.
		/// </summary>
		public EventMonitor()
		{
			_refreshTimer = new System.Timers.Timer();
			_refreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnRefreshTimer);
			_refreshTimer.Interval = RefreshInterval;
			_refreshTimer.AutoReset = false;
			_refreshTimer.Start();

			_threadPoolCallBack = new WaitCallback(GetEvents);
		}

		public void		Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~EventMonitor()
		{
			Dispose(false);
		}

		/// <summary>
		/// Called from the finalizer, only the flag is set, because the timer and settings objects
		/// may already be finalized. Queued GetEvents calls are not awaited; they stop themselves
		/// by checking _shuttingDown.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_alreadyDisposed)
			{
				if (disposing)
				{
					lock (_shutdownSyncObject)
					{
						_shuttingDown = true;

						_refreshTimer.Stop();
					}

					// Stop any EventMonitorSettings object from live monitoring.
					try
					{
						lock (_printerControlList)
						{
							foreach (EventMonitorSettings printerControl in _printerControlList.Values)
							{
								printerControl.StopHandlingEvents();
							}
							_printerControlList.Clear();
						}
					}
					catch (Exception e)
					{
						if (_traceLevelSwitch.TraceError)
						{
							Trace.TraceError("EventMonitor.Dispose    Exception Message: {0}\n", e.Message);
						}
					}
				}

				_alreadyDisposed = true;
			}
		}

#region QueryingThread

		/// <summary>
		/// Periodically polls for network status information
		/// </summary>
		private void	OnRefreshTimer(object source, System.Timers.ElapsedEventArgs eventArgs)// Job or printer status of the monitored printers.
		{
			// Disabling the timer first keeps ticks from overlapping; the finally block re-arms
			// it.
			_refreshTimer.Enabled = false;

			try
			{
				// Count is read without the lock as a cheap early exit; a stale value only shifts
				// work by one tick.
				if (_queryControlList.Count > 0)
				{
					_queryControlListLock.AcquireReaderLock(STANDARD_READER_LOCK_TIMEOUT);
					try
					{
						foreach (var kvp in _queryControlList)
						{
							if (_shuttingDown)
							{
								break;
							}

							// Servers whose previous query is still running, or that have no
							// printers left, are skipped.
							if ((!kvp.Value.QueryRunning) && (kvp.Value.PrintersMonitored > 0))
							{
								// Marked before queuing, so a later tick cannot queue it again before it starts.
								kvp.Value.QueryRunning = true;
								ThreadPool.QueueUserWorkItem(_threadPoolCallBack, kvp.Value);

								Interlocked.Increment(ref _nQueryingThreads);
							}
						}
					}
					finally
					{
						_queryControlListLock.ReleaseReaderLock();
					}
				}
			}
			catch (Exception e)
			{
				if (_traceLevelSwitch.TraceError)
				{
					Trace.TraceError("EventMonitor.RefreshEvents    Exception Message: {0}\n", e.Message);
				}
			}
			finally
			{
				// The re-arm happens under the shutdown lock, so it cannot race with Dispose
				// stopping the timer.
				lock (_shutdownSyncObject)
				{
					if (!_shuttingDown)
					{
						_refreshTimer.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Polling thread that gets the status of the printers being monitored.
		/// </summary>
		/// <param name="stateInfo"></param>
		private void GetEvents(Object stateInfo)
		{
			try
			{
				// stateInfo is the QueryControl queued by OnRefreshTimer.
				QueryControl	queryControl =  stateInfo as QueryControl;

				if ((!_shuttingDown) && (queryControl != null))
				{
					try
					{
						queryControl.QueryRunning = true;

						// Connection failures surface here as SocketException or ConnectException
						// and reach the matching catch blocks below.
						DataSet	fetchedDataSet = queryControl.GetNetworkDataSet();

						if (fetchedDataSet != null)
						{
							// Every Obtain is paired with the Release in the finally below; the
							// fetched set is disposed once its rows are merged.
							NetworkDataSet	networkDataSet = NetworkDataSet.Obtain();
							try
							{
								networkDataSet.MergeExternal(fetchedDataSet);
								fetchedDataSet.Dispose();

								// Checked again because the fetch can take long enough for Dispose
								// to run meanwhile.
								if (!_shuttingDown)
								{
									ProcessEvents(queryControl.ComputerName, networkDataSet);
								}
							}
							catch (Exception e)
							{
								if (_traceLevelSwitch.TraceError)
								{
									Trace.TraceError("EventMonitor.GetEvents   Error in processing collected data from {0}.   Exception message: {1}\n", queryControl.ComputerName, e.Message);
								}

								NotifyError(queryControl.ComputerName, e);
							}
							finally
							{
								if (networkDataSet != null)
								{
									NetworkDataSet.Release(networkDataSet);
								}
							}
						}
					}
					catch (SocketException e)
					{
						if (_traceLevelSwitch.TraceError)
						{
							Trace.TraceError("EventMonitor.GetEvents   Socket exception while connecting to {0}.   Exception message: {1}\n", queryControl.ComputerName, e.Message);
						}

						NotifyError(queryControl.ComputerName, e);
					}
					catch (ConnectException e)
					{
						if (_traceLevelSwitch.TraceError)
						{
							Trace.TraceError("EventMonitor.GetEvents   Cannot connect to {0}\n", queryControl.ComputerName);
						}

						NotifyError(queryControl.ComputerName, e);
					}
					catch (Exception e)
					{
						if (_traceLevelSwitch.TraceError)
						{
							Trace.TraceError("EventMonitor.GetEvents    Computer Name = {0}  Exception Message: {1}\n", queryControl.ComputerName, e.Message);
						}

						NotifyError(queryControl.ComputerName, e);
					}
					finally
					{
						// Cleared even on failure so the next tick can queue this server again.
						// NotifyError runs before this point, so a server is not requeued while
						// its error is being classified.
						queryControl.QueryRunning = false;
					}
				}
			}
			catch (Exception e)
			{
				if (_traceLevelSwitch.TraceError)
				{
					Trace.TraceError("EventMonitor.GetEvents  Exception Message: {0}\n", e.Message);
				}
			}
			finally
			{
				// In the outer finally, so the count drops even when stateInfo is not a
				// QueryControl.
				Interlocked.Decrement(ref _nQueryingThreads);
			}
		}

		private void		NotifyError(string computerName, Exception e)
		{
			if (_errorHandler != null)
			{
				ErrorInfo	errorInfo = new ErrorInfo();

				errorInfo.ComputerName = computerName;

				try
				{
					// Example: no ping reply gives ComputerOffline. A reply with the service
					// Running gives ServiceNotResponding, because the query still failed. A reply
					// with the service in any other state gives ServiceNotRunning. Any exception
					// outside the inner catch gives ServiceNotResponding.
					if (new Ping().Send(computerName, STANDARD_READER_LOCK_TIMEOUT).Status == IPStatus.Success)
					{
						try
						{
							if (new ServiceController(Identity.Service.Name, computerName).Status == ServiceControllerStatus.Running)
							{
								errorInfo.Type    = ErrorType.ServiceNotResponding;
								errorInfo.Message = "Service not responding.";
							}
							else  // Service !Running.
							{
								errorInfo.Type    = ErrorType.ServiceNotRunning;
								errorInfo.Message = "Service not running.";
							}
						}
						catch (InvalidOperationException)
						{
							// The ServiceController lookup threw, so the remote service list tells
							// the cases apart: if other services are listed, the host is reachable
							// and this service is reported as not installed.
							if (ServiceController.GetServices(computerName).Length > 0)
							{
								errorInfo.Type    = ErrorType.ServiceNotInstalled;
								errorInfo.Message = "Service not installed.";
							}
							else
							{
								errorInfo.Type    = ErrorType.ServiceNotResponding;
								errorInfo.Message = "Service not responding.";
							}
						}
					}
					else
					{
						errorInfo.Type    = ErrorType.ComputerOffline;
						errorInfo.Message = "Destination unreachable.";
					}
				}
				catch(Exception)
				{
					errorInfo.Type    = ErrorType.ServiceNotResponding;
					errorInfo.Message = "Service not responding.";
				}

				// Invoked on the pool thread that ran the failed query.
				_errorHandler(errorInfo);

			}
		}

		private void	ProcessEvents(string computerName, NetworkDataSet networkDataSet)
		{
			try
			{
				if (networkDataSet.Events.Count > 0)
				{
					// Select with an empty filter and "UtcTimestamp" as the sort returns every row
					// in ascending time order, so subscribers see events in the order they
					// happened.
					NetworkDataSet.EventsRow[]	rows = ((DataTable)(networkDataSet.Events)).Select("", "UtcTimestamp") as NetworkDataSet.EventsRow[];

					foreach (var row in rows)
					{
						if (_shuttingDown)
						{
							break;
						}

						try
						{
							string	fullPrinterName = ConstructFullPrinterName(computerName, row.PrinterName);

							// The lock is taken per row, so subscribe and unsubscribe calls can
							// run between rows. The break below leaves the whole foreach, not just
							// the lock.
							lock (_printerControlList)
							{
								EventMonitorSettings	eventMonitorSettings;
								if (_printerControlList.TryGetValue(fullPrinterName, out eventMonitorSettings))
								{
									if (_shuttingDown)
									{
										break;
									}

									eventMonitorSettings.ProcessEvent(fullPrinterName, row);
								}
							}
						}
						catch(Exception e)
						{
							// Per-row catch: one bad row is traced and the rest are still
							// delivered.
							if (_traceLevelSwitch.TraceError)
							{
								Trace.TraceError("EventMonitor.ProcessEvents  Error processing event '{0}'.  Exception Message: {1}\n", row.Message, e.Message);
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				if (_traceLevelSwitch.TraceError)
				{
					Trace.TraceError("EventMonitor.ProcessEvents  Exception Message: {0}\n", e.Message);
				}
			}
		}
#endregion

#region Printer Related Code

		private void	AddToPrintServer(string printServer, string printerName)
		{
			try
			{
				_queryControlListLock.AcquireWriterLock(STANDARD_WRITER_LOCK_TIMEOUT);
				try
				{
					QueryControl	queryControl;
					if (!_queryControlList.TryGetValue(printServer, out queryControl))
					{
						// A server's QueryControl is made when its first printer is added.
						// RemoveFromPrintServer never deletes it, so it stays in the map and the
						// timer skips it while PrintersMonitored is zero.
						queryControl = new QueryControl(printServer, Maestro.Library.Networking.NetworkDataType.Events); 
						_queryControlList.Add(printServer, queryControl);

						if (_traceLevelSwitch.TraceVerbose)
						{
							Trace.TraceInformation("AddToPrintServer  {0} added to the _queryControlList\n", printServer);
						}
					}

					queryControl.AddPrinter(printerName);
				}
				finally
				{
					_queryControlListLock.ReleaseWriterLock();
				}
			}
			catch(Exception e)
			{
				// This also catches a writer-lock timeout, which leaves the printer unregistered
				// with its server.
				if (_traceLevelSwitch.TraceError)
				{
					Trace.TraceError("EventMonitor.AddToPrintServer  Exception Message: {0}\n", e.Message);
				}
			}
		}

		private void	RemoveFromPrintServer(string printServer, string printerName)
		{
			try
			{
				_queryControlListLock.AcquireWriterLock(STANDARD_WRITER_LOCK_TIMEOUT);
				try
				{
					QueryControl	queryControl;
					if (_queryControlList.TryGetValue(printServer, out queryControl))
					{
						queryControl.RemovePrinter(printerName);
					}
				}
				finally
				{
					_queryControlListLock.ReleaseWriterLock();
				}
			}
			catch(Exception e)
			{
				if (_traceLevelSwitch.TraceError)
				{
					Trace.TraceError("EventMonitor.RemoveFromPrintServer  Exception Message: {0}\n", e.Message);
				}
			}
		}

		/// <summary>
		/// Example: computer "PS1" and printer "Lab" give `\\PS1\Lab`; if "PS1" is the local host,
		/// the result is just "Lab".
		/// </summary>
		private string	ConstructFullPrinterName(string computerName, string printerName)
		{
			if (Utility.EqualInvariantCultureIgnoreCase(computerName, LocalHostName))
			{
				return printerName;
			}

			return string.Format(@"\\{0}\{1}", computerName, printerName);
		}

		/// <summary>
		/// The printer-map lock is released before AddToPrintServer takes the writer lock. A
		/// settings object whose ComputerName is null is never registered with a server, so it
		/// receives no events.
		/// </summary>
		public void		SubscribePrinterEvent(string printerName, PrinterEvent printerEvent, PrinterEventHandler printerEventHandler)
		{
			string	printerServer = null;
			lock (_printerControlList)
			{
				EventMonitorSettings	eventMonitorSettings;
				if (!_printerControlList.TryGetValue(printerName, out eventMonitorSettings))
				{
					// This is a new printer to the monitored list, so create the settings for it.
					eventMonitorSettings = new EventMonitorSettings(printerName);
					_printerControlList.Add(printerName, eventMonitorSettings);
				}

				eventMonitorSettings.AddPrinterMonitoring(printerEvent, printerEventHandler);

				printerServer = eventMonitorSettings.ComputerName;
			}

			if (printerServer != null)
			{
				AddToPrintServer(printerServer, printerName);
			}
		}
		
		/// <summary>
		/// Works like SubscribePrinterEvent, but registers a handler for one job ID and stage
		/// instead of a printer event.
		/// </summary>
		public void		SubscribeJobEvent(string printerName, uint jobID, JobEvent jobEvent, JobEventHandler jobEventHandler)
		{
			string	printerServer = null;
			lock (_printerControlList)
			{
				EventMonitorSettings	eventMonitorSettings;
				if (!_printerControlList.TryGetValue(printerName, out eventMonitorSettings))
				{
					// This is a new printer to the monitored list, so create the settings for it.
					eventMonitorSettings = new EventMonitorSettings(printerName);
					_printerControlList.Add(printerName, eventMonitorSettings);
				}

				eventMonitorSettings.AddJobMonitoring(jobID, jobEvent, jobEventHandler);

				printerServer = eventMonitorSettings.ComputerName;
			}

			if (printerServer != null)
			{
				AddToPrintServer(printerServer, printerName);
			}
		}

		/// <summary>
		/// Holds the printer-map lock while RemoveFromPrintServer takes the writer lock, so locks
		/// are always taken printer map first and server map second. The entry is removed and
		/// disposed only once no printer or job subscriptions remain.
		/// </summary>
		public void		UnsubscribePrinterEvent(string printerName, PrinterEvent printerEvent)
		{
			EventMonitorSettings	eventMonitorSettings;
			lock (_printerControlList)
			{
				if (_printerControlList.TryGetValue(printerName, out eventMonitorSettings))
				{
					eventMonitorSettings.RemovePrinterMonitoring(printerEvent);

					if (!eventMonitorSettings.HasEvents())
					{
						RemoveFromPrintServer(eventMonitorSettings.ComputerName, printerName);
						_printerControlList.Remove(printerName);

						eventMonitorSettings.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Drops every printer subscription at once; remaining job subscriptions keep the entry and
		/// its server registration alive.
		/// </summary>
		public void		UnsubscribePrinterEvents(string printerName)
		{
			EventMonitorSettings	eventMonitorSettings;
			lock (_printerControlList)
			{
				if (_printerControlList.TryGetValue(printerName, out eventMonitorSettings))
				{
					eventMonitorSettings.RemovePrinterMonitoring();

					if (!eventMonitorSettings.HasEvents())
					{
						RemoveFromPrintServer(eventMonitorSettings.ComputerName, printerName);
						_printerControlList.Remove(printerName);

						eventMonitorSettings.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Drops one stage for one job, then removes the printer entry the same way as
		/// UnsubscribePrinterEvent once nothing is left.
		/// </summary>
		public void		UnsubscribeJobEvent(string printerName, uint jobID, JobEvent jobEvent)
		{
			EventMonitorSettings	eventMonitorSettings;
			lock (_printerControlList)
			{
				if (_printerControlList.TryGetValue(printerName, out eventMonitorSettings))
				{
					eventMonitorSettings.RemoveJobMonitoring(jobID, jobEvent);

					if (!eventMonitorSettings.HasEvents())
					{
						RemoveFromPrintServer(eventMonitorSettings.ComputerName, printerName);
						_printerControlList.Remove(printerName);

						eventMonitorSettings.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Drops every stage for one job ID; other jobs and printer subscriptions keep the entry.
		/// </summary>
		public void		UnsubscribeJobEvents(string printerName, uint jobID)
		{
			EventMonitorSettings	eventMonitorSettings;
			lock (_printerControlList)
			{
				if (_printerControlList.TryGetValue(printerName, out eventMonitorSettings))
				{
					eventMonitorSettings.RemoveJobMonitoring(jobID);

					if (!eventMonitorSettings.HasEvents())
					{
						RemoveFromPrintServer(eventMonitorSettings.ComputerName, printerName);
						_printerControlList.Remove(printerName);

						eventMonitorSettings.Dispose();
					}
				}
			}
		}
#endregion
	}

	/// <summary>
	/// NotifyError only ever chooses one of the first four values.
	/// </summary>
	public enum ErrorType
	{
		ComputerOffline,
		ServiceNotInstalled,
		ServiceNotRunning,
		ServiceNotResponding,
		OtherError
	}

	/// <summary>
	/// Called on a thread-pool thread, so handlers that touch UI or shared state must do their own
	/// marshalling or locking.
	/// </summary>
	public delegate void ErrorHandler(ErrorInfo errorInfo);
}
