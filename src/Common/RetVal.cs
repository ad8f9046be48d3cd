namespace WelnoRel.SAMS.Common
{
	/// <summary>
	/// The codes that the stored procedures and the business layer report
	/// </summary>
	public enum RetVal
	{
		SUCCESS = 2000,
		FAILURE = 2001
	}
}
