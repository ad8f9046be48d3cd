/*
 * Saves one discovery session of four machines under a name unique to the second, finds its code
 * by that name in the session list, reads the session back table by table and deletes it. Each
 * call's code and message are printed along the way. Machine builds the nested group objects that
 * SessionAdd takes.
 */
using System;
using System.Collections;
using System.Data;
using WelnoRel.SAMS.BusinessLogicLayer;
using WelnoRel.SAMS.UDT;

namespace WelnoRel.SAMS.Example
{
	/// <summary>
	/// Saves a named session with one machine of each type, lists the sessions, reads it back and
	/// deletes it.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			// The timestamp in the name is the only way to pick this session out of the list
			// afterwards; two runs in the same second would share the name.
			string lsName = "Example " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			ArrayList loMachines = new ArrayList();
			loMachines.Add(Machine("Windows", "WIN-01", false));
			loMachines.Add(Machine("Oracle", "ORA-01", false));
			loMachines.Add(Machine("Sql Server", "SQL-01", true));
			loMachines.Add(Machine("Cisco", "CISCO-01", true));

			UDTResult loResult = new DiscoverySessionT().SessionAdd(loMachines, lsName);
			Print("SessionAdd", loResult);

			DiscoverySessionN loReader = new DiscoverySessionN();
			loResult = loReader.GetSessionName();
			Print("GetSessionName", loResult);
			// Stays 0 when no listed row carries this name, and 0 is then passed on to GetSession
			// and SessionDelete.
			int liCode = 0;
			if (loResult.DataTable != null)
			{
				PrintTable(loResult.DataTable);
				foreach (DataRow loRow in loResult.DataTable.Rows)
				{
					// Equals with an object argument matches only a string of the same text, so
					// unnamed sessions, whose name reads as DBNull, never match; if several rows
					// match, the last one's code is kept.
					if (lsName.Equals(loRow["VCSENAME"]))
						liCode = Convert.ToInt32(loRow["INSECODE"]);
				}
			}

			loResult = loReader.GetSession(liCode);
			Print("GetSession " + liCode, loResult);
			if (loResult.DataSet != null)
			{
				foreach (DataTable loTable in loResult.DataSet.Tables)
					PrintTable(loTable);
			}

			Print("SessionDelete " + liCode, new DiscoverySessionT().SessionDelete(liCode));
		}

		private static Session Machine(string rsType, string rsName, bool rbDetailInfo)
		{
			// Each machine gets a chain of one group, one group info and one detail, all named
			// after the machine; detail info is added only when rbDetailInfo asks for it.
			SessionGroupDetail loDetail = new SessionGroupDetail { psVCSDMECH = rsName, psVCSDGRNA = "Administrators", psVCSDGINF = "Members", psVCSDGDET = "admin", piINSDIMAG = 1, piINSDRISK = 2, psVCSDGTAG = "D" };
			if (rbDetailInfo)
			{
				loDetail.poArrayListSessionGroupDetailInfo = new ArrayList();
				loDetail.poArrayListSessionGroupDetailInfo.Add(new SessionGroupDetailInfo { psVCINMECH = rsName, psVCINGRNA = "Administrators", psVCINGINF = "Members", psVCINGDET = "admin", psVCINGDINF = "sysadmin", piININIMAG = 1, piININRISK = 3, psVCINTAG = "I" });
			}
			SessionGroupInfo loInfo = new SessionGroupInfo { psVCSIMECH = rsName, psVCSIGRPN = "Administrators", psVCSIGRPI = "Members", piINSIIMGE = 1, piINSIRISK = 2, psVCSITAG = "I", poArrayListSessionGroupDetail = new ArrayList { loDetail } };
			SessionGroups loGroup = new SessionGroups { psVCSGMECH = rsName, psVCSGNAME = "Administrators", piINSGIMAGE = 1, piINSGRISK = 2, psVCSGTAG = "G", poArrayListSessionGroupInfo = new ArrayList { loInfo } };
			return new Session { psMechineType = rsType, psVCSWMECH = rsName, poArrayListSessionGroups = new ArrayList { loGroup } };
		}

		private static void Print(string rsCall, UDTResult roResult)
		{
			Console.WriteLine(rsCall + ": RetVal " + roResult.RetVal + ", Message " + roResult.Message);
		}

		private static void PrintTable(DataTable roTable)
		{
			Console.WriteLine("  " + roTable.TableName + " (" + roTable.Rows.Count + " rows)");
			foreach (DataRow loRow in roTable.Rows)
				Console.WriteLine("    " + string.Join(" | ", loRow.ItemArray));
		}
	}
}
