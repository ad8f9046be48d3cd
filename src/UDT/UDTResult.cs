using System;
using System.Data;
using System.IO;

namespace WelnoRel.SAMS.UDT
{
	/// <summary>
	/// The result of a business layer call: its code, message, where it failed and the rows it got
	/// </summary>
	public class UDTResult
	{
		public int RetVal;
		public string Message;
		public string Source;
		public DataSet DataSet;
		public DataTable DataTable;

		/// <summary>
		/// The code for a record that was not found
		/// </summary>
		public int RecNotFound
		{
			get { return 2002; }
		}

		/// <summary>
		/// Appends the time, Source and Message as one line to SAMSError.log in the application's
		/// base folder.
		/// </summary>
		public void WriteError()
		{
			string lsLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + Source + " " + Message;
			lsLine = lsLine.Replace("\r\n", " ").Replace("\n", " ");
			File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SAMSError.log"), lsLine + Environment.NewLine);
		}
	}
}
