using System;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace WelnoRel.SAMS.Common
{
	/// <summary>
	/// Gives the database that the business layer runs its stored procedures on
	/// </summary>
	public static class DataAccessConnection
	{
		/// <summary>
		/// A new database for the connection string in SAMS_CONNECTION_STRING, else for the
		/// local SAMS database.
		/// </summary>
		public static SqlDatabase GetSqlDatabaseConnection()
		{
			string lsConnectionString = Environment.GetEnvironmentVariable("SAMS_CONNECTION_STRING");
			if (string.IsNullOrEmpty(lsConnectionString))
			{
				lsConnectionString = "Server=localhost;Database=SAMS;User ID=sams;Password=sams";
			}
			return new SqlDatabase(lsConnectionString);
		}
	}
}
