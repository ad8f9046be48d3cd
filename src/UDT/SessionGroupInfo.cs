using System.Collections;

namespace WelnoRel.SAMS.UDT
{
	/// <summary>
	/// Group info of a session's machine, with its details
	/// </summary>
	public class SessionGroupInfo
	{
		public string psVCSIMECH;
		public string psVCSIGRPN;
		public string psVCSIGRPI;
		public int piINSIIMGE;
		public int piINSIRISK;
		public string psVCSITAG;
		public ArrayList poArrayListSessionGroupDetail;
	}
}
