/*
 * A typed DataSet written by hand. The constructor creates the single CarProfile table and
 * registers it with the set. The table's two overrides make every new row a CarProfileRow, which
 * exposes the ProfileId and ProfileName columns as typed properties.
 */
using System;
using System.Data;

namespace RunControl
{
	/// <summary>
	/// Typed data set of car profiles: one table, CarProfile, whose rows carry a profile's id and name.
	/// </summary>
	public class CarProfile : DataSet
	{
		private CarProfileDataTable _Table;
		public CarProfileDataTable _CarProfile
		{
			get { return _Table; }
		}

		public CarProfile()
		{
			this.DataSetName = "CarProfile";
			this._Table = new CarProfileDataTable();
			this.Tables.Add(this._Table);
		}

		public class CarProfileDataTable : DataTable
		{
			public CarProfileDataTable() : base("CarProfile")
			{
				this.Columns.Add("ProfileId", typeof(int));
				this.Columns.Add("ProfileName", typeof(string));
			}

			public CarProfileRow AddCarProfileRow(int ProfileId, string ProfileName)
			{
				// NewRow yields a CarProfileRow only because NewRowFromBuilder below builds one;
				// without that override this cast fails.
				CarProfileRow row = (CarProfileRow)this.NewRow();
				row.ProfileId = ProfileId;
				row.ProfileName = ProfileName;
				this.Rows.Add(row);
				return row;
			}

			protected override Type GetRowType()
			{
				return typeof(CarProfileRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new CarProfileRow(builder);
			}
		}

		public class CarProfileRow : DataRow
		{
			internal CarProfileRow(DataRowBuilder builder) : base(builder)
			{
			}

			public int ProfileId
			{
				// Reading a cell that was never set throws, because a DBNull cell cannot be cast
				// to int.
				get { return (int)this["ProfileId"]; }
				set { this["ProfileId"] = value; }
			}

			public string ProfileName
			{
				// The same holds here, since DBNull does not cast to string.
				get { return (string)this["ProfileName"]; }
				set { this["ProfileName"] = value; }
			}
		}
	}
}
