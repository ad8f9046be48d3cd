namespace WelnoRel.SAMS.UDT
{
	/// <summary>
	/// Detail info of a session's group detail
	/// </summary>
	public class SessionGroupDetailInfo
	{
		public string psVCINMECH;
		public string psVCINGRNA;
		public string psVCINGINF;
		public string psVCINGDET;
		public string psVCINGDINF;
		public int piININIMAG;
		public int piININRISK;
		public string psVCINTAG;
	}
}
