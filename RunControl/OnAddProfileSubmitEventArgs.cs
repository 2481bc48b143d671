/*
 * Event data that carries one CarProfile.CarProfileRow, set by the constructor and replaceable
 * afterwards through Row.
 */
using System;

namespace RunControl
{
	public class OnAddProfileSubmitEventArgs : EventArgs
	{
		private CarProfile.CarProfileRow _Row;
		public CarProfile.CarProfileRow Row
		{
			get { return _Row; }
			set { _Row = value; }
		}
		public OnAddProfileSubmitEventArgs(CarProfile.CarProfileRow Row)
		{
			this.Row = Row;
		}
	}
}
