using System.Collections;

namespace WelnoRel.SAMS.UDT
{
	/// <summary>
	/// A machine of a discovery session, with its groups
	/// </summary>
	public class Session
	{
		/// <summary>
		/// "Windows", "Oracle", "Sql Server" or "Cisco"
		/// </summary>
		public string psMechineType;
		/// <summary>
		/// The machine name, whatever the type
		/// </summary>
		public string psVCSWMECH;
		public ArrayList poArrayListSessionGroups;
	}
}
