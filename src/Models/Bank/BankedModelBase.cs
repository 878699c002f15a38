/*
 * Base for models that belong to one bank: it records the parent bank's number when constructed
 * and exposes it to subclasses through BankNumber.
 */
using System.Diagnostics;
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Bank
{
	public class BankedModelBase : ModelBase
	{

		#region Private Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly byte _bankNumber;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="getSetInterface">The interface for reading/writing register values.</param>
		/// <param name="parent">The parent object.</param>
		public BankedModelBase(IGetSetValue getSetInterface, Bank parent)
			: base(getSetInterface, parent)
		{
			// The byte is copied once into a readonly field, so later changes to parent.Number do
			// not reach BankNumber.
			_bankNumber = parent.Number;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the number of the parent model bank.
		/// </summary>
		protected byte BankNumber
		{
			get { return _bankNumber; }
		}
		#endregion
	}
}
