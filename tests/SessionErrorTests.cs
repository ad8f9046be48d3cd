/*
 * Checks that failed calls leave the database as they found it, by comparing the newest session
 * code and the per-table row counts before and after each call.
 */
using System.Collections;
using WelnoRel.SAMS.BusinessLogicLayer;
using WelnoRel.SAMS.UDT;
using Xunit;

namespace WelnoRel.SAMS.Tests
{
	public class SessionErrorTests
	{
		/// <summary>
		/// Each case adds one faulty machine after the four good ones; the first has no machine
		/// name at all and is saved without a session name.
		/// </summary>
		public static TheoryData<string, Session> RefusedSaves()
		{
			return new TheoryData<string, Session>
			{
				{ null, Sessions.Machine("Windows", null) },
				// A detail-info row without a machine name, in both overloads.
				{ null, Sessions.Machine("Sql Server", "SQL-REFUSED", null) },
				{ null, Sessions.Machine("Cisco", "CISCO-REFUSED", null) },
				{ "refused", Sessions.Machine("Sql Server", "SQL-REFUSED", null) },
				{ "refused", Sessions.Machine("Cisco", "CISCO-REFUSED", null) },
			};
		}

		[Theory]
		[MemberData(nameof(RefusedSaves))]
		public void ARefusedRowRollsBackTheWholeSession(string rsName, Session roRefused)
		{
			int liBefore = Sessions.NewestCode();
			ArrayList loMachines = Sessions.AllTypes();
			loMachines.Add(roRefused);

			// A null name picks the one-argument overload.
			UDTResult loResult = rsName == null
				? new DiscoverySessionT().SessionAdd(loMachines)
				: new DiscoverySessionT().SessionAdd(loMachines, rsName);

			// A refused row is expected to report -1, where a missing group list reports 2001.
			Assert.Equal(-1, loResult.RetVal);
			Assert.Equal(liBefore, Sessions.NewestCode());
			// Counting from one past the previous newest code catches any row of the refused
			// session, even one whose session row is gone.
			Assert.Equal(Sessions.NothingSaved, Sessions.RowsFrom(liBefore + 1));
		}

		[Fact]
		public void ANullGroupListFailsWithNothingSaved()
		{
			int liBefore = Sessions.NewestCode();
			ArrayList loMachines = Sessions.AllTypes();
			loMachines.Add(new Session { psMechineType = "Windows", psVCSWMECH = "NOGROUPS" });

			UDTResult loResult = new DiscoverySessionT().SessionAdd(loMachines, "no groups");

			Assert.Equal(2001, loResult.RetVal);
			Assert.Equal(liBefore, Sessions.NewestCode());
			Assert.Equal(Sessions.NothingSaved, Sessions.RowsFrom(liBefore + 1));
		}

		[Fact]
		public void AnUnknownMachineTypeIsSkipped()
		{
			UDTResult loResult = new DiscoverySessionT().SessionAdd(new ArrayList { Sessions.Machine("windows", "LOWER") });

			Assert.Equal(2000, loResult.RetVal);
			// With the type spelled in lowercase, only the session row is expected, with no
			// machine or group rows.
			Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 }, Sessions.RowsFrom(Sessions.NewestCode()));
		}

		[Fact]
		public void AnUnknownSessionCodeIsNotFound()
		{
			// Code 0 is what NewestCode gives when there is no session, so here it stands for a
			// session that does not exist.
			UDTResult loRead = new DiscoverySessionN().GetSession(0);
			UDTResult loDelete = new DiscoverySessionT().SessionDelete(0);

			Assert.Equal(2002, loRead.RetVal);
			Assert.Equal("Record Not Found", loRead.Message);
			Assert.Null(loRead.DataSet);
			Assert.Equal(-1, loDelete.RetVal);
		}
	}
}
