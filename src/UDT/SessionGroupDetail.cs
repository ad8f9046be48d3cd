using System.Collections;

namespace WelnoRel.SAMS.UDT
{
	/// <summary>
	/// A detail of a session's group info, with its detail info
	/// </summary>
	public class SessionGroupDetail
	{
		public string psVCSDMECH;
		public string psVCSDGRNA;
		public string psVCSDGINF;
		public string psVCSDGDET;
		public int piINSDIMAG;
		public int piINSDRISK;
		public string psVCSDGTAG;
		public ArrayList poArrayListSessionGroupDetailInfo;
	}
}
