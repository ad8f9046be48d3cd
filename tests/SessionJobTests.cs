/*
 * Runs the successful paths against the shared database: saving an unnamed and a named session,
 * deleting one, reading its machine lists back and listing sessions. Each test saves its own
 * sessions and checks them by code.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using WelnoRel.SAMS.BusinessLogicLayer;
using WelnoRel.SAMS.UDT;
using Xunit;

namespace WelnoRel.SAMS.Tests
{
	public class SessionJobTests
	{
		// Sessn, Sewin, Seorl, SeSqlServer, SeCisco, Segrp, Segin, Segdt, SegdtInfo: detail info
		// is saved only for the Sql Server and Cisco machines.
		private static readonly int[] FullSession = { 1, 1, 1, 1, 1, 4, 4, 4, 2 };

		[Fact]
		public void SessionAddSavesAnUnnamedSessionWithAllItsMachines()
		{
			int liBefore = Sessions.NewestCode();

			UDTResult loResult = new DiscoverySessionT().SessionAdd(Sessions.AllTypes());

			Assert.Equal(2000, loResult.RetVal);
			int liCode = Sessions.NewestCode();
			Assert.True(liCode > liBefore);
			// The newest session is the list's last row, and an unnamed session's name comes back
			// as DBNull.
			Assert.Equal(DBNull.Value, Sessions.List().Rows.Cast<DataRow>().Last()["VCSENAME"]);
			Assert.Equal(FullSession, Sessions.RowsFrom(liCode));
		}

		[Fact]
		public void SessionAddSavesANamedSession()
		{
			// SaveNamed adds a Guid to the name so that the lookup by name finds only this
			// session.
			int liCode = Sessions.SaveNamed("named");

			Assert.Equal(FullSession, Sessions.RowsFrom(liCode));
		}

		[Fact]
		public void SessionDeleteRemovesTheSessionAndItsRows()
		{
			int liCode = Sessions.SaveNamed("deleted");

			UDTResult loResult = new DiscoverySessionT().SessionDelete(liCode);

			Assert.Equal(2000, loResult.RetVal);
			Assert.Equal("Record(s) Deleted", loResult.Message);
			Assert.DoesNotContain(Sessions.List().Rows.Cast<DataRow>(), r => Convert.ToInt32(r["INSECODE"]) == liCode);
			Assert.Equal(Sessions.NothingSaved, Sessions.RowsFrom(liCode));
		}

		[Fact]
		public void GetSessionReadsTheFourMachineLists()
		{
			int liCode = Sessions.SaveNamed("read");

			UDTResult loResult = new DiscoverySessionN().GetSession(liCode);

			Assert.Equal(2000, loResult.RetVal);
			// The tables come back in machine-type order and are named SqlServer, without the
			// space that the machine type has.
			Assert.Equal(new[] { "Windows", "Oracle", "SqlServer", "Cisco" }, loResult.DataSet.Tables.Cast<DataTable>().Select(t => t.TableName));
			// Column 1 of each table's single row is expected to hold the machine name.
			Assert.Equal(new[] { "WIN", "ORA", "SQL", "CISCO" }, loResult.DataSet.Tables.Cast<DataTable>().Select(t => (string)t.Rows.Cast<DataRow>().Single()[1]));
		}

		[Fact]
		public void GetSessionNameListsTheSessionsInCodeOrder()
		{
			int liFirst = Sessions.SaveNamed("first");
			int liSecond = Sessions.SaveNamed("second");

			UDTResult loResult = new DiscoverySessionN().GetSessionName();

			Assert.Equal(2000, loResult.RetVal);
			int[] laiCodes = loResult.DataTable.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["INSECODE"])).ToArray();
			// Comparing the codes with a sorted copy asserts that the list is in ascending code
			// order.
			Assert.Equal(laiCodes.OrderBy(c => c), laiCodes);
			Assert.Contains(liFirst, laiCodes);
			Assert.Contains(liSecond, laiCodes);
			Assert.True(liFirst < liSecond);
		}
	}
}
