// Stand-in for Enterprise Library's Data block Database class: only the members that the
// library calls, written over ADO.NET's provider-neutral classes.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
	/// <summary>
	/// A database reached through a connection string and a provider factory.
	/// </summary>
	public abstract class Database
	{
		private readonly string msConnectionString;
		private readonly DbProviderFactory moDbProviderFactory;

		protected Database(string connectionString, DbProviderFactory dbProviderFactory)
		{
			msConnectionString = connectionString;
			moDbProviderFactory = dbProviderFactory;
		}

		/// <summary>
		/// A new connection to the database, not opened.
		/// </summary>
		public DbConnection CreateConnection()
		{
			DbConnection loConnection = moDbProviderFactory.CreateConnection();
			loConnection.ConnectionString = msConnectionString;
			return loConnection;
		}

		public DbCommand GetStoredProcCommand(string storedProcedureName)
		{
			DbCommand loCommand = moDbProviderFactory.CreateCommand();
			loCommand.CommandType = CommandType.StoredProcedure;
			loCommand.CommandText = storedProcedureName;
			return loCommand;
		}

		public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
		{
			AddParameter(command, name, dbType, ParameterDirection.Input, 0, value ?? DBNull.Value);
		}

		public void AddOutParameter(DbCommand command, string name, DbType dbType, int size)
		{
			AddParameter(command, name, dbType, ParameterDirection.Output, size, DBNull.Value);
		}

		public object GetParameterValue(DbCommand command, string name)
		{
			return command.Parameters[name].Value;
		}

		/// <summary>
		/// Runs the command on a connection of its own, which is opened and closed here.
		/// </summary>
		public DataSet ExecuteDataSet(DbCommand command)
		{
			using (DbConnection loConnection = CreateConnection())
			{
				loConnection.Open();
				command.Connection = loConnection;
				return Fill(command);
			}
		}

		/// <summary>
		/// Runs the command on the transaction's connection, inside the transaction.
		/// </summary>
		public DataSet ExecuteDataSet(DbCommand command, DbTransaction transaction)
		{
			command.Connection = transaction.Connection;
			command.Transaction = transaction;
			return Fill(command);
		}

		private DataSet Fill(DbCommand command)
		{
			DataSet loDataSet = new DataSet();
			using (DbDataAdapter loAdapter = moDbProviderFactory.CreateDataAdapter())
			{
				loAdapter.SelectCommand = command;
				loAdapter.Fill(loDataSet);
			}
			return loDataSet;
		}

		private static void AddParameter(DbCommand command, string name, DbType dbType, ParameterDirection direction, int size, object value)
		{
			DbParameter loParameter = command.CreateParameter();
			loParameter.ParameterName = name;
			loParameter.DbType = dbType;
			loParameter.Direction = direction;
			loParameter.Size = size;
			loParameter.Value = value;
			command.Parameters.Add(loParameter);
		}
	}
}
