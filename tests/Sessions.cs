using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using WelnoRel.SAMS.BusinessLogicLayer;
using WelnoRel.SAMS.Common;
using WelnoRel.SAMS.UDT;
using Xunit;

// The tests share one database.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelnoRel.SAMS.Tests
{
	/// <summary>
	/// Builds sessions and reads back what the database holds of them
	/// </summary>
	internal static class Sessions
	{
		/// <summary>
		/// The session table, then the Windows, Oracle, Sql Server and Cisco machines, then
		/// groups, group info, details and detail info.
		/// </summary>
		private static readonly string[] Tables = { "Sessn", "Sewin", "Seorl", "SeSqlServer", "SeCisco", "Segrp", "Segin", "Segdt", "SegdtInfo" };

		/// <summary>
		/// What RowsFrom gives when no session from that code on has a row.
		/// </summary>
		public static readonly int[] NothingSaved = new int[Tables.Length];

		/// <summary>
		/// A machine with one group, group info, detail and detail info, each named after the machine.
		/// </summary>
		public static Session Machine(string rsType, string rsName, string rsDetailInfoName)
		{
			SessionGroupDetailInfo loDetailInfo = new SessionGroupDetailInfo { psVCINMECH = rsDetailInfoName, psVCINGDINF = "sysadmin", piININRISK = 3 };
			SessionGroupDetail loDetail = new SessionGroupDetail { psVCSDMECH = rsName, psVCSDGDET = "admin", poArrayListSessionGroupDetailInfo = new ArrayList { loDetailInfo } };
			SessionGroupInfo loInfo = new SessionGroupInfo { psVCSIMECH = rsName, psVCSIGRPI = "Members", poArrayListSessionGroupDetail = new ArrayList { loDetail } };
			SessionGroups loGroup = new SessionGroups { psVCSGMECH = rsName, psVCSGNAME = "Administrators", poArrayListSessionGroupInfo = new ArrayList { loInfo } };
			return new Session { psMechineType = rsType, psVCSWMECH = rsName, poArrayListSessionGroups = new ArrayList { loGroup } };
		}

		public static Session Machine(string rsType, string rsName)
		{
			return Machine(rsType, rsName, rsName);
		}

		/// <summary>
		/// One machine of each type.
		/// </summary>
		public static ArrayList AllTypes()
		{
			return new ArrayList { Machine("Windows", "WIN"), Machine("Oracle", "ORA"), Machine("Sql Server", "SQL"), Machine("Cisco", "CISCO") };
		}

		/// <summary>
		/// Saves a named session and finds its code through the session list.
		/// </summary>
		public static int SaveNamed(string rsName)
		{
			string lsName = rsName + " " + Guid.NewGuid();
			Assert.Equal(2000, new DiscoverySessionT().SessionAdd(AllTypes(), lsName).RetVal);
			foreach (DataRow loRow in List().Rows)
			{
				if (lsName.Equals(loRow["VCSENAME"]))
					return Convert.ToInt32(loRow["INSECODE"]);
			}
			throw new InvalidOperationException("Saved session not listed: " + lsName);
		}

		public static DataTable List()
		{
			UDTResult loResult = new DiscoverySessionN().GetSessionName();
			return loResult.DataTable ?? new DataTable();
		}

		/// <summary>
		/// The newest session's code, 0 when there is none.
		/// </summary>
		public static int NewestCode()
		{
			DataTable loList = List();
			return loList.Rows.Count == 0 ? 0 : Convert.ToInt32(loList.Rows[loList.Rows.Count - 1]["INSECODE"]);
		}

		/// <summary>
		/// For each table, in the order of Tables, the rows whose session code is at least riCode.
		/// </summary>
		public static int[] RowsFrom(int riCode)
		{
			int[] laiRows = new int[Tables.Length];
			using (DbConnection loConnection = DataAccessConnection.GetSqlDatabaseConnection().CreateConnection())
			{
				loConnection.Open();
				for (int liTable = 0; liTable < Tables.Length; liTable++)
				{
					DbCommand loCommand = loConnection.CreateCommand();
					loCommand.CommandText = "SELECT COUNT(*) FROM " + Tables[liTable] + " WHERE INSECODE >= @code";
					DbParameter loCode = loCommand.CreateParameter();
					loCode.ParameterName = "@code";
					loCode.Value = riCode;
					loCommand.Parameters.Add(loCode);
					laiRows[liTable] = Convert.ToInt32(loCommand.ExecuteScalar());
				}
			}
			return laiRows;
		}
	}
}
