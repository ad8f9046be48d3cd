using System.Collections;

namespace WelnoRel.SAMS.UDT
{
	/// <summary>
	/// A group of a session's machine, with its group info
	/// </summary>
	public class SessionGroups
	{
		public string psVCSGMECH;
		public string psVCSGNAME;
		public int piINSGIMAGE;
		public int piINSGRISK;
		public string psVCSGTAG;
		public ArrayList poArrayListSessionGroupInfo;
	}
}
