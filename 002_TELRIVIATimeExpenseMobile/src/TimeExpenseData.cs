/*
 * Builds the program's whole data set in code: nine tables, with typed table and row classes so
 * callers read fields as properties instead of by column name. AddColumn makes each table's own id
 * column an auto-increment primary key, and Rows.Find and the typed FindBy...Id lookups rely on
 * that key. Lists and jobs are removed only by setting Deleted, so their names stay taken, and
 * SaveNewJob revives such a job rather than adding a twin. The per-day and per-client queries
 * return copies, so edits must go through the live rows.
 */
using System;
using System.Data;

namespace TELRIVIA.TimeExpense.Mobile.Data
{
	/// <summary>
	/// The application's typed data set: the lookup lists, jobs, and the time and expense entries.
	/// Keys count up from 1; in the id columns of the entries 0 stands for "(None)" and the combos
	/// use -1 for "(New)".
	/// </summary>
	public class TimeExpenseData : DataSet
	{
		/// <summary>
		/// The accessors below look tables up by these names; a name that does not match makes its
		/// accessor return null.
		/// </summary>
		public TimeExpenseData()
		{
			this.DataSetName = "TimeExpenseData";
			this.Tables.Add(new ClientDataTable("Client"));
			this.Tables.Add(new TaskDataTable("Task"));
			this.Tables.Add(new ExpenseTypeDataTable("ExpenseType"));
			// These three lists use the untyped base class, so their accessors are plain DataTable
			// and fields are read by name, such as PaymentMethodName.
			this.Tables.Add(new SimpleEntityDataTable("ExpenseAccount"));
			this.Tables.Add(new SimpleEntityDataTable("Vendor"));
			this.Tables.Add(new SimpleEntityDataTable("PaymentMethod"));
			this.Tables.Add(new JobDataTable("Job"));
			this.Tables.Add(new TimeDataTable("Time"));
			this.Tables.Add(new ExpenseDataTable("Expense"));
		}

		public ClientDataTable Client { get { return (ClientDataTable)this.Tables["Client"]; } }
		public TaskDataTable Task { get { return (TaskDataTable)this.Tables["Task"]; } }
		public ExpenseTypeDataTable ExpenseType { get { return (ExpenseTypeDataTable)this.Tables["ExpenseType"]; } }
		public DataTable ExpenseAccount { get { return this.Tables["ExpenseAccount"]; } }
		public DataTable Vendor { get { return this.Tables["Vendor"]; } }
		public DataTable PaymentMethod { get { return this.Tables["PaymentMethod"]; } }
		public JobDataTable Job { get { return (JobDataTable)this.Tables["Job"]; } }
		public TimeDataTable Time { get { return (TimeDataTable)this.Tables["Time"]; } }
		public ExpenseDataTable Expense { get { return (ExpenseDataTable)this.Tables["Expense"]; } }

		/// <summary>
		/// Revives a deleted job of the client with this name, else adds one, and saves. A
		/// duplicate is reported and gives null, so that the caller can ask again.
		/// </summary>
		public int? SaveNewJob(int iClientId, string sJobName)
		{
			try
			{
				// Quotes are doubled so that a name like Lake's End stays inside the filter's
				// string literal; only deleted jobs of this client match.
				string sFilter = "ClientId=" + iClientId + " and JobName='" + sJobName.Replace("'", "''") + "' and Deleted=true";
				DataRow[] rows = this.Job.Select(sFilter);
				JobRow jobRow;
				// At most one row can match, because client and name together are unique. When a
				// live job already has the name, no deleted row matches, so the add below breaks
				// the unique constraint and the catch reports it.
				if (rows.Length > 0)
				{
					jobRow = (JobRow)rows[0];
					jobRow.Deleted = false;
				}
				else
				{
					// The new row's JobId comes from the auto-increment, for example 3 after jobs
					// 1 and 2.
					jobRow = this.Job.NewJobRow();
					jobRow.ClientId = iClientId;
					jobRow.JobName = sJobName;
					this.Job.AddJobRow(jobRow);
				}
				Program.SaveData();
				return jobRow.JobId;
			}
			catch (ConstraintException)
			{
				Program.DisplayErrorDialog("A job with this name already exists");
				return null;
			}
		}

		/// <summary>
		/// Adds the column; an id column is the table's key, counting up from 1.
		/// </summary>
		private static DataColumn AddColumn(DataTable dataTable, string sName, Type type, object defaultValue)
		{
			DataColumn column = dataTable.Columns.Add(sName, type);
			// With null there is no default, so the column starts as DBNull and its typed property
			// throws until a value is set, as with Date.
			if (defaultValue != null)
			{
				column.DefaultValue = defaultValue;
			}
			// Only the column named after its own table becomes the key: in Job that is JobId,
			// while ClientId stays a plain column.
			if (sName == dataTable.TableName + "Id")
			{
				column.AutoIncrement = true;
				column.AutoIncrementSeed = 1;
				column.AutoIncrementStep = 1;
				// The primary key is what lets Rows.Find look rows up by id.
				dataTable.PrimaryKey = new DataColumn[] { column };
			}
			return column;
		}

		/// <summary>
		/// A copy of the rows of one day, under the table's name.
		/// </summary>
		private static DataTable FindByDay(DataTable dataTable, DateTime dtDay)
		{
			// Clone makes an empty table of the same class with the same columns, and ImportRow
			// copies each row, so edits to the result never reach the data set.
			DataTable dtRowsOfDay = dataTable.Clone();
			foreach (DataRow row in dataTable.Rows)
			{
				// Deleted rows are skipped because reading their fields throws; comparing .Date on
				// both sides lets an entry stamped 9:30 match its day.
				if (row.RowState != DataRowState.Deleted && ((DateTime)row["Date"]).Date == dtDay.Date)
				{
					dtRowsOfDay.ImportRow(row);
				}
			}
			return dtRowsOfDay;
		}

		#region Lookup lists: <Table>Id, <Table>Name (unique), Deleted
		public class SimpleEntityDataTable : DataTable
		{
			public SimpleEntityDataTable(string sTableName) : base(sTableName)
			{
				AddColumn(this, sTableName + "Id", typeof(int), null);
				// Names stay unique even among deleted rows, so adding a deleted item's name again
				// as a new row throws ConstraintException.
				AddColumn(this, sTableName + "Name", typeof(string), null).Unique = true;
				AddColumn(this, "Deleted", typeof(bool), false);
			}

			/// <summary>
			/// Rows.Find gives null for an id that is not there, and the typed finders pass that
			/// null on.
			/// </summary>
			protected DataRow FindById(int iId)
			{
				return this.Rows.Find(iId);
			}
		}

		public class ClientDataTable : SimpleEntityDataTable
		{
			public ClientDataTable(string sTableName) : base(sTableName) { }
			public ClientRow FindByClientId(int iClientId) { return (ClientRow)FindById(iClientId); }
			/// <summary>
			/// These two overrides make NewRow and the table's rows use the typed row class, which
			/// the casts in the finders depend on.
			/// </summary>
			protected override Type GetRowType() { return typeof(ClientRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ClientRow(builder); }
		}

		public class ClientRow : DataRow
		{
			internal ClientRow(DataRowBuilder builder) : base(builder) { }
			public string ClientName { get { return (string)this["ClientName"]; } set { this["ClientName"] = value; } }
		}

		public class TaskDataTable : SimpleEntityDataTable
		{
			public TaskDataTable(string sTableName) : base(sTableName) { }
			public TaskRow FindByTaskId(int iTaskId) { return (TaskRow)FindById(iTaskId); }
			protected override Type GetRowType() { return typeof(TaskRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TaskRow(builder); }
		}

		public class TaskRow : DataRow
		{
			internal TaskRow(DataRowBuilder builder) : base(builder) { }
			public string TaskName { get { return (string)this["TaskName"]; } set { this["TaskName"] = value; } }
		}

		public class ExpenseTypeDataTable : SimpleEntityDataTable
		{
			public ExpenseTypeDataTable(string sTableName) : base(sTableName) { }
			public ExpenseTypeRow FindByExpenseTypeId(int iExpenseTypeId) { return (ExpenseTypeRow)FindById(iExpenseTypeId); }
			protected override Type GetRowType() { return typeof(ExpenseTypeRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ExpenseTypeRow(builder); }
		}

		public class ExpenseTypeRow : DataRow
		{
			internal ExpenseTypeRow(DataRowBuilder builder) : base(builder) { }
			public string ExpenseTypeName { get { return (string)this["ExpenseTypeName"]; } set { this["ExpenseTypeName"] = value; } }
		}
		#endregion

		#region Job: JobId, ClientId, JobName (unique within its client), Deleted
		public class JobDataTable : DataTable
		{
			// Used by Clone, which copies the columns itself.
			protected JobDataTable()
			{
			}

			public JobDataTable(string sTableName) : base(sTableName)
			{
				AddColumn(this, "JobId", typeof(int), null);
				DataColumn clientId = AddColumn(this, "ClientId", typeof(int), 0);
				DataColumn jobName = AddColumn(this, "JobName", typeof(string), null);
				AddColumn(this, "Deleted", typeof(bool), false);
				// Uniqueness is on the pair, so two clients can each have a job called Website,
				// but one client cannot have two. Comparisons follow the table's CaseSensitive
				// setting, off by default, so Website and website clash.
				this.Constraints.Add(new UniqueConstraint(new DataColumn[] { clientId, jobName }));
			}

			public JobRow FindByJobId(int iJobId) { return (JobRow)this.Rows.Find(iJobId); }
			public JobRow NewJobRow() { return (JobRow)this.NewRow(); }
			public void AddJobRow(JobRow row) { this.Rows.Add(row); }

			/// <summary>
			/// A copy of the client's jobs that are not deleted, plus the job iValueToSelect even
			/// when it is, as Program.PopulateCombo does for the other lists.
			/// </summary>
			public DataTable FindByClientId(int iClientId, int? iValueToSelect)
			{
				DataView dv = new DataView(this);
				string sFilter = "deleted=false";
				if (iValueToSelect != null)
				{
					sFilter += " or JobId=" + iValueToSelect.ToString();
				}
				// For client 2 with iValueToSelect 5 the filter reads ClientId=2 and
				// (deleted=false or JobId=5): a deleted job 5 of client 2 is kept, but a job 5 of
				// another client is not.
				dv.RowFilter = "ClientId=" + iClientId + " and (" + sFilter + ")";
				// ToTable returns a plain DataTable copy, not a JobDataTable, so its rows are not
				// JobRow and changes to them do not reach this table.
				return dv.ToTable();
			}

			protected override Type GetRowType() { return typeof(JobRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new JobRow(builder); }
		}

		public class JobRow : DataRow
		{
			internal JobRow(DataRowBuilder builder) : base(builder) { }
			/// <summary>
			/// No setter, because the id comes from the auto-increment.
			/// </summary>
			public int JobId { get { return (int)this["JobId"]; } }
			public int ClientId { get { return (int)this["ClientId"]; } set { this["ClientId"] = value; } }
			public string JobName { get { return (string)this["JobName"]; } set { this["JobName"] = value; } }
			public bool Deleted { get { return (bool)this["Deleted"]; } set { this["Deleted"] = value; } }
		}
		#endregion

		#region Time: TimeId, Date, ClientId, JobId, TaskId, Minutes, Notes
		public class TimeDataTable : DataTable
		{
			// Used by Clone, which copies the columns itself.
			protected TimeDataTable()
			{
			}

			public TimeDataTable(string sTableName) : base(sTableName)
			{
				AddColumn(this, "TimeId", typeof(int), null);
				AddColumn(this, "Date", typeof(DateTime), null);
				AddColumn(this, "ClientId", typeof(int), 0);
				AddColumn(this, "JobId", typeof(int), 0);
				AddColumn(this, "TaskId", typeof(int), 0);
				AddColumn(this, "Minutes", typeof(int), 0);
				AddColumn(this, "Notes", typeof(string), "");
			}

			public TimeRow FindByTimeId(int iTimeId) { return (TimeRow)this.Rows.Find(iTimeId); }
			public TimeRow NewTimeRow() { return (TimeRow)this.NewRow(); }
			public void AddTimeRow(TimeRow row) { this.Rows.Add(row); }
			public DataTable FindByDay(DateTime dtDay) { return TimeExpenseData.FindByDay(this, dtDay); }
			protected override Type GetRowType() { return typeof(TimeRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TimeRow(builder); }
		}

		public class TimeRow : DataRow
		{
			internal TimeRow(DataRowBuilder builder) : base(builder) { }
			public DateTime Date { get { return (DateTime)this["Date"]; } set { this["Date"] = value; } }
			public int ClientId { get { return (int)this["ClientId"]; } set { this["ClientId"] = value; } }
			public int JobId { get { return (int)this["JobId"]; } set { this["JobId"] = value; } }
			public int TaskId { get { return (int)this["TaskId"]; } set { this["TaskId"] = value; } }
			public int Minutes { get { return (int)this["Minutes"]; } set { this["Minutes"] = value; } }
			public string Notes { get { return (string)this["Notes"]; } set { this["Notes"] = value; } }
		}
		#endregion

		#region Expense: ExpenseId, Date, ClientId, JobId, ExpenseTypeId, ExpenseAccountId, Total and Billable (whole cents), VendorId, PaymentMethodId, HaveReceipt, Notes
		public class ExpenseDataTable : DataTable
		{
			// Used by Clone, which copies the columns itself.
			protected ExpenseDataTable()
			{
			}

			public ExpenseDataTable(string sTableName) : base(sTableName)
			{
				AddColumn(this, "ExpenseId", typeof(int), null);
				AddColumn(this, "Date", typeof(DateTime), null);
				AddColumn(this, "ClientId", typeof(int), 0);
				AddColumn(this, "JobId", typeof(int), 0);
				AddColumn(this, "ExpenseTypeId", typeof(int), 0);
				AddColumn(this, "ExpenseAccountId", typeof(int), 0);
				// For example, 12.05 dollars is stored as 1205 and 10.00 as 1000.
				AddColumn(this, "Total", typeof(int), 0);
				AddColumn(this, "Billable", typeof(int), 0);
				AddColumn(this, "VendorId", typeof(int), 0);
				AddColumn(this, "PaymentMethodId", typeof(int), 0);
				AddColumn(this, "HaveReceipt", typeof(bool), false);
				AddColumn(this, "Notes", typeof(string), "");
			}

			public ExpenseRow FindByExpenseId(int iExpenseId) { return (ExpenseRow)this.Rows.Find(iExpenseId); }
			public ExpenseRow NewExpenseRow() { return (ExpenseRow)this.NewRow(); }
			public void AddExpenseRow(ExpenseRow row) { this.Rows.Add(row); }
			public DataTable FindByDay(DateTime dtDay) { return TimeExpenseData.FindByDay(this, dtDay); }
			protected override Type GetRowType() { return typeof(ExpenseRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ExpenseRow(builder); }
		}

		public class ExpenseRow : DataRow
		{
			internal ExpenseRow(DataRowBuilder builder) : base(builder) { }
			public DateTime Date { get { return (DateTime)this["Date"]; } set { this["Date"] = value; } }
			public int ClientId { get { return (int)this["ClientId"]; } set { this["ClientId"] = value; } }
			public int JobId { get { return (int)this["JobId"]; } set { this["JobId"] = value; } }
			public int ExpenseTypeId { get { return (int)this["ExpenseTypeId"]; } set { this["ExpenseTypeId"] = value; } }
			public int ExpenseAccountId { get { return (int)this["ExpenseAccountId"]; } set { this["ExpenseAccountId"] = value; } }
			public int Total { get { return (int)this["Total"]; } set { this["Total"] = value; } }
			public int Billable { get { return (int)this["Billable"]; } set { this["Billable"] = value; } }
			public int VendorId { get { return (int)this["VendorId"]; } set { this["VendorId"] = value; } }
			public int PaymentMethodId { get { return (int)this["PaymentMethodId"]; } set { this["PaymentMethodId"] = value; } }
			public bool HaveReceipt { get { return (bool)this["HaveReceipt"]; } set { this["HaveReceipt"] = value; } }
			public string Notes { get { return (string)this["Notes"]; } set { this["Notes"] = value; } }
		}
		#endregion
	}
}
