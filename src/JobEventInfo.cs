/*
 * Adds job details to a printer event, read from "Job." context values. JobID, TotalPages,
 * PagesPrinted and FileSize parse their values as decimal with uint.Parse, so a missing or
 * non-numeric value throws when read. The string properties return the lookup result directly.
 */
using Maestro.Interface;
using Maestro.Library;

namespace Maestro.Interface
{
	public class JobEventInfo : PrinterEventInfo
	{
		internal JobEventInfo(NetworkDataSet.EventsRow eventsRow) : base(eventsRow)
		{
		}

		#region Public Properties

		public uint JobID
		{ 
			get 
			{ 
				// EventMonitorSettings.ProcessEvent uses this value to choose the job's handlers.
				return uint.Parse(GetContextData("Job.ID"));
			}
		}

		public string JobName
		{
			get 
			{ 
				return GetContextData("Job.Name");
			}

		}

		public string JobGUID
		{ 
			get 
			{ 
				return GetContextData("Job.GUID");
			}
		}

		public string JobStatus
		{
			get 
			{  
				return GetContextData("Job.Status"); 
			}
		}

		public uint TotalPages
		{
			get
			{ 
				return uint.Parse(GetContextData("Job.TotalPages"));
			}
		}

		public uint PagesPrinted
		{
			get
			{ 
				return uint.Parse(GetContextData("Job.PagesPrinted")); 
			}
		}

		public uint FileSize
		{
			get
			{ 
				return uint.Parse(GetContextData("Job.Size")); 
			}
		}

		public string Client
		{
			get 
			{
				return GetContextData("Job.MachineName");

			}
		}

		public string User
		{
			get 
			{ 
				return GetContextData("Job.User"); 
			}

		}

		#endregion  // Public Properties
	}
}
