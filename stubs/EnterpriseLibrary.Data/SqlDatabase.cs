// Stand-in for Enterprise Library's Data block SqlDatabase. SQL Server can't be had here, so
// it hands on to MariaDB through MySqlConnector.
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
	/// <summary>
	/// The database that the library's stored procedures run on.
	/// </summary>
	public class SqlDatabase : Database
	{
		public SqlDatabase(string connectionString)
			: base(connectionString, MySqlConnectorFactory.Instance)
		{
		}
	}
}
