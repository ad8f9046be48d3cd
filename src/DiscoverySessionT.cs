/*
 * Writes a discovery session to the database as a tree of stored-procedure calls, and deletes one
 * again by its code. Both SessionAdd overloads open one connection and one transaction and create
 * the session header first, taking its new code from the oCode output. They then walk the caller's
 * Session list and, per machine type, add the machine, its groups, group info and group details,
 * plus detail info for Sql Server and Cisco machines, passing the session code to every call. When
 * any procedure reports a non-success oRetVal, the transaction is rolled back and a UDTResult with
 * RetVal -1 is returned. An exception is caught, passed to WriteError and rolled back if the
 * transaction still reports a connection. SessionDelete runs a single procedure with no explicit
 * transaction, and every method reassigns the shared command, database, data set and stack-frame
 * fields at its start.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using WelnoRel.SAMS.Common;
using WelnoRel.SAMS.UDT;

namespace WelnoRel.SAMS.BusinessLogicLayer
{
	/// <summary>
	/// Saves and deletes discovery sessions
	/// </summary>
	public class DiscoverySessionT
	{
		/// <summary>
		/// Command for the stored procedure now being run. Each step replaces it with a fresh
		/// command from GetStoredProcCommand and adds its own parameters, so no parameter carries
		/// over from the previous step.
		/// </summary>
		private DbCommand moDbCommand;
		/// <summary>
		/// Database wrapper from DataAccessConnection, fetched again at the start of each public
		/// method. It builds commands, adds parameters, executes them and reads output values.
		/// </summary>
		private SqlDatabase moDatabase;
		/// <summary>
		/// Holds the result of the most recent ExecuteDataSet call. Every outcome in this class is
		/// read from output parameters rather than from this data set.
		/// </summary>
		private DataSet moDataSet;
		/// <summary>
		/// Stack trace built around a single frame of the running method; sf is taken from it.
		/// </summary>
		private StackTrace st;
		/// <summary>
		/// Frame captured at the start of each public method; its file name, method name and line
		/// number make up the Source text of every error result. The line is where the frame was
		/// captured, not where the failing step is. File and line come back null and zero when no
		/// debug symbols are available.
		/// </summary>
		private StackFrame sf;
		/// <summary>
		/// Transaction covering every write of one SessionAdd call. It is a field so that the catch
		/// block, which sits outside the using scope, can still reach it.
		/// </summary>
		private DbTransaction oDbTransaction = null;
		/// <summary>
		/// Connection owned by the current SessionAdd call. The using block disposes it on every
		/// exit, including the early returns after a rollback.
		/// </summary>
		private DbConnection oDbConnection = null;

		/// <summary>
		/// Does no setup; every database object is created inside the method that uses it.
		/// </summary>
		public DiscoverySessionT()
		{
		}

		/// <summary>
		/// Adds a new unnamed session with all its machines, groups and details
		/// </summary>
		public UDTResult SessionAdd(ArrayList roArrayListSession)
		{
			// Status from the latest stored procedure's oRetVal output. Each step overwrites it
			// and compares it with RetVal.SUCCESS before going on to the next write.
			int liRetVal = 0;
			// Key of the new session row, returned by spSessnAdd through oCode. Every machine,
			// group, info, detail and detail-info row added below receives this value as
			// pINSECODE.
			int liSessionCode = 0;
			// Result handed back to the caller. RetVal is -1 when a stored procedure rejects a
			// step, RetVal.FAILURE when an exception is thrown and RetVal.SUCCESS after commit;
			// Message and Source are filled on errors.
			UDTResult loResult = new UDTResult();
			// Captures this method's own frame with file information, so later error messages can
			// name the method and file.
			st = new StackTrace(new StackFrame(true));
			sf = st.GetFrame(0);
			try
			{
				// Fresh database wrapper for this call. Its connection is created and opened
				// explicitly because all writes must share one transaction on one connection.
				moDatabase = DataAccessConnection.GetSqlDatabaseConnection();
				oDbConnection = moDatabase.CreateConnection();
				// Disposing here closes the connection however the block is left, so the early
				// returns after a rollback need no explicit Close.
				using (oDbConnection)
				{
					oDbConnection.Open();
					// Every session, machine, group, info and detail write runs in this one
					// transaction. A failure at any depth therefore undoes the header and every
					// child row already added in this call.
					oDbTransaction = oDbConnection.BeginTransaction();
					// Creates the session header with code 0 and a null name and date; the new
					// code comes back in oCode. This overload leaves the session unnamed, and the
					// other overload passes a name through a different procedure.
					moDbCommand = moDatabase.GetStoredProcCommand("spSessnAdd");
					moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, 0);
					moDatabase.AddInParameter(moDbCommand, "pVCSENAME", DbType.String, null);
					moDatabase.AddInParameter(moDbCommand, "pDTSELAST", DbType.DateTime, null);
					// Int32 output parameters are declared with size 4, the byte width of an
					// Int32.
					moDatabase.AddOutParameter(moDbCommand, "oCode", DbType.Int32, 4);
					moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
					// The transaction is passed so the command runs on this call's open connection
					// and inside its transaction. Results are taken from the output parameters
					// below.
					moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
					// Output values are cast straight to int. A NULL output makes the cast throw,
					// and the catch block turns that into a FAILURE result with no commit.
					liSessionCode = (int)moDatabase.GetParameterValue(moDbCommand, "oCode");
					liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
					// A rejected header stops everything before any child row is written: the
					// transaction is rolled back and -1 returned.
					if (liRetVal != (int)RetVal.SUCCESS)
					{
						// Source joins file name, method name and line number from sf with CRLF
						// breaks, giving three lines of text.
						loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
						loResult.Message = "Session could not be Saved";
						// WriteError runs before Rollback on this path, so the error is recorded
						// even if the rollback itself throws and control moves to the catch block.
						loResult.WriteError();
						oDbTransaction.Rollback();
						loResult.RetVal = -1;
						return loResult;
					}

					// Walks each machine entry in list order. An empty list writes no child rows
					// but still commits the bare session header. A null list throws and ends in
					// the catch block with RetVal FAILURE and no commit.
					for (int liSession = 0; liSession < roArrayListSession.Count; liSession++)
					{
						// Each element must be a Session. Any other element type makes this cast
						// throw, which aborts the whole save without a commit.
						Session loSession = (Session)roArrayListSession[liSession];

						// The machine type is matched by exact, case-sensitive string equality
						// against Windows, Oracle, Sql Server and Cisco. An entry with any other
						// type writes nothing for that machine, and the loop moves on without a
						// failure.
						if (loSession.psMechineType == "Windows")
						{
							// Adds the Windows machine row under the session code, using the
							// entry's psVCSWMECH value.
							moDbCommand = moDatabase.GetStoredProcCommand("spSewinAdd");
							moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
							moDatabase.AddInParameter(moDbCommand, "pVCSWMECH", DbType.String, loSession.psVCSWMECH);
							moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
							moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
							liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
							if (liRetVal != (int)RetVal.SUCCESS)
							{
								loResult.Message = "Error Occured while saving Windows Session";
								loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
								loResult.WriteError();
								oDbTransaction.Rollback();
								loResult.RetVal = -1;
								return loResult;
							}
							// Groups, group info and details are written parent before child in
							// nested loops, each row carrying the session code plus its own
							// fields; none of these procedures returns a key. Example: a Windows
							// machine with 2 groups, each holding 1 info with 3 details, makes 1 +
							// 2 + 2 + 6 = 11 calls after the header, 12 in all, in one
							// transaction.
							for (int liGroup = 0; liGroup < loSession.poArrayListSessionGroups.Count; liGroup++)
							{
								SessionGroups loGroup = (SessionGroups)loSession.poArrayListSessionGroups[liGroup];
								// Adds one group row. The same spSegrpAdd call with the same
								// parameters is used under every machine type.
								moDbCommand = moDatabase.GetStoredProcCommand("spSegrpAdd");
								moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
								moDatabase.AddInParameter(moDbCommand, "pVCSGMECH", DbType.String, loGroup.psVCSGMECH);
								moDatabase.AddInParameter(moDbCommand, "pVCSGNAME", DbType.String, loGroup.psVCSGNAME);
								moDatabase.AddInParameter(moDbCommand, "pINSGIMAG", DbType.Int32, loGroup.piINSGIMAGE);
								moDatabase.AddInParameter(moDbCommand, "pINSGRISK", DbType.Int32, loGroup.piINSGRISK);
								moDatabase.AddInParameter(moDbCommand, "pVCSGTAG", DbType.String, loGroup.psVCSGTAG);
								moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
								moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
								liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
								if (liRetVal != (int)RetVal.SUCCESS)
								{
									loResult.Message = "Error Occured while saving Windows Session";
									loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
									loResult.WriteError();
									oDbTransaction.Rollback();
									loResult.RetVal = -1;
									return loResult;
								}
								// A group with an empty info list adds only the group row. A null
								// list throws and ends the save without a commit.
								for (int liInfo = 0; liInfo < loGroup.poArrayListSessionGroupInfo.Count; liInfo++)
								{
									SessionGroupInfo loGroupInfo = (SessionGroupInfo)loGroup.poArrayListSessionGroupInfo[liInfo];
									moDbCommand = moDatabase.GetStoredProcCommand("spSeginAdd");
									moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
									moDatabase.AddInParameter(moDbCommand, "pVCSIMECH", DbType.String, loGroupInfo.psVCSIMECH);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPN", DbType.String, loGroupInfo.psVCSIGRPN);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPI", DbType.String, loGroupInfo.psVCSIGRPI);
									moDatabase.AddInParameter(moDbCommand, "pINSIIMGE", DbType.Int32, loGroupInfo.piINSIIMGE);
									moDatabase.AddInParameter(moDbCommand, "pINSIRISK", DbType.Int32, loGroupInfo.piINSIRISK);
									moDatabase.AddInParameter(moDbCommand, "pVCSITAG", DbType.String, loGroupInfo.psVCSITAG);
									moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
									moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
									liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
									// Any non-success status from spSeginAdd ends the save with
									// the rollback and -1 result used at every level.
									if (liRetVal != (int)RetVal.SUCCESS)
									{
										oDbTransaction.Rollback();
										loResult.Message = "Error Occured while saving Windows Session";
										loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
										loResult.WriteError();
										loResult.RetVal = -1;
										return loResult;
									}
									// The Windows path reads the detail list's Count without a
									// null check, so each group info here must carry a list, even
									// an empty one.
									for (int liDetail = 0; liDetail < loGroupInfo.poArrayListSessionGroupDetail.Count; liDetail++)
									{
										SessionGroupDetail loGroupDetail = (SessionGroupDetail)loGroupInfo.poArrayListSessionGroupDetail[liDetail];
										// Adds one detail row for the current group info. The
										// Windows branch stops at the detail level and writes no
										// detail-info rows.
										moDbCommand = moDatabase.GetStoredProcCommand("spSegdtAdd");
										moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
										moDatabase.AddInParameter(moDbCommand, "pVCSDMECH", DbType.String, loGroupDetail.psVCSDMECH);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGRNA", DbType.String, loGroupDetail.psVCSDGRNA);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGINF", DbType.String, loGroupDetail.psVCSDGINF);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGDET", DbType.String, loGroupDetail.psVCSDGDET);
										moDatabase.AddInParameter(moDbCommand, "pINSDIMAG", DbType.Int32, loGroupDetail.piINSDIMAG);
										moDatabase.AddInParameter(moDbCommand, "pINSDRISK", DbType.Int32, loGroupDetail.piINSDRISK);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGTAG", DbType.String, loGroupDetail.psVCSDGTAG);
										moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
										moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
										liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
										if (liRetVal != (int)RetVal.SUCCESS)
										{
											oDbTransaction.Rollback();
											loResult.RetVal = -1;
											loResult.Message = "Record Not Added";
											loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
											loResult.WriteError();
											return loResult;
										}
										// Set after each stored detail. It is set to SUCCESS again
										// after the commit, and any later failure replaces it with
										// -1.
										loResult.RetVal = (int)RetVal.SUCCESS;
									}
								}
							}
						}
						else if (loSession.psMechineType == "Oracle")
						{
							// Oracle machines are added through spSeorlAdd. Its machine parameter
							// is named pVCSOMECH but is filled from the same psVCSWMECH field the
							// Windows branch uses.
							moDbCommand = moDatabase.GetStoredProcCommand("spSeorlAdd");
							moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
							moDatabase.AddInParameter(moDbCommand, "pVCSOMECH", DbType.String, loSession.psVCSWMECH);
							moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
							moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
							liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
							if (liRetVal != (int)RetVal.SUCCESS)
							{
								loResult.Message = "Error Occured while saving Windows Session";
								loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
								loResult.WriteError();
								oDbTransaction.Rollback();
								loResult.RetVal = -1;
								return loResult;
							}
							// From here the Oracle group, info and detail writes use the same
							// procedures and parameters as the Windows branch.
							for (int liGroup = 0; liGroup < loSession.poArrayListSessionGroups.Count; liGroup++)
							{
								SessionGroups loGroup = (SessionGroups)loSession.poArrayListSessionGroups[liGroup];
								moDbCommand = moDatabase.GetStoredProcCommand("spSegrpAdd");
								moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
								moDatabase.AddInParameter(moDbCommand, "pVCSGMECH", DbType.String, loGroup.psVCSGMECH);
								moDatabase.AddInParameter(moDbCommand, "pVCSGNAME", DbType.String, loGroup.psVCSGNAME);
								moDatabase.AddInParameter(moDbCommand, "pINSGIMAG", DbType.Int32, loGroup.piINSGIMAGE);
								moDatabase.AddInParameter(moDbCommand, "pINSGRISK", DbType.Int32, loGroup.piINSGRISK);
								moDatabase.AddInParameter(moDbCommand, "pVCSGTAG", DbType.String, loGroup.psVCSGTAG);
								moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
								moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
								liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
								if (liRetVal != (int)RetVal.SUCCESS)
								{
									loResult.Message = "Error Occured while saving Windows Session";
									loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
									loResult.WriteError();
									oDbTransaction.Rollback();
									loResult.RetVal = -1;
									return loResult;
								}
								for (int liInfo = 0; liInfo < loGroup.poArrayListSessionGroupInfo.Count; liInfo++)
								{
									SessionGroupInfo loGroupInfo = (SessionGroupInfo)loGroup.poArrayListSessionGroupInfo[liInfo];
									moDbCommand = moDatabase.GetStoredProcCommand("spSeginAdd");
									moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
									moDatabase.AddInParameter(moDbCommand, "pVCSIMECH", DbType.String, loGroupInfo.psVCSIMECH);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPN", DbType.String, loGroupInfo.psVCSIGRPN);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPI", DbType.String, loGroupInfo.psVCSIGRPI);
									moDatabase.AddInParameter(moDbCommand, "pINSIIMGE", DbType.Int32, loGroupInfo.piINSIIMGE);
									moDatabase.AddInParameter(moDbCommand, "pINSIRISK", DbType.Int32, loGroupInfo.piINSIRISK);
									moDatabase.AddInParameter(moDbCommand, "pVCSITAG", DbType.String, loGroupInfo.psVCSITAG);
									moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
									moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
									liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
									if (liRetVal != (int)RetVal.SUCCESS)
									{
										oDbTransaction.Rollback();
										loResult.Message = "Error Occured while saving Windows Session";
										loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
										loResult.WriteError();
										loResult.RetVal = -1;
										return loResult;
									}
									// Only the Oracle branch tolerates a null detail list: a group
									// info without one adds just its info row and moves on.
									if (loGroupInfo.poArrayListSessionGroupDetail != null)
									{
										for (int liDetail = 0; liDetail < loGroupInfo.poArrayListSessionGroupDetail.Count; liDetail++)
										{
											SessionGroupDetail loGroupDetail = (SessionGroupDetail)loGroupInfo.poArrayListSessionGroupDetail[liDetail];
											// Oracle details carry the same eight parameters as
											// Windows details and likewise stop short of
											// detail-info rows.
											moDbCommand = moDatabase.GetStoredProcCommand("spSegdtAdd");
											moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
											moDatabase.AddInParameter(moDbCommand, "pVCSDMECH", DbType.String, loGroupDetail.psVCSDMECH);
											moDatabase.AddInParameter(moDbCommand, "pVCSDGRNA", DbType.String, loGroupDetail.psVCSDGRNA);
											moDatabase.AddInParameter(moDbCommand, "pVCSDGINF", DbType.String, loGroupDetail.psVCSDGINF);
											moDatabase.AddInParameter(moDbCommand, "pVCSDGDET", DbType.String, loGroupDetail.psVCSDGDET);
											moDatabase.AddInParameter(moDbCommand, "pINSDIMAG", DbType.Int32, loGroupDetail.piINSDIMAG);
											moDatabase.AddInParameter(moDbCommand, "pINSDRISK", DbType.Int32, loGroupDetail.piINSDRISK);
											moDatabase.AddInParameter(moDbCommand, "pVCSDGTAG", DbType.String, loGroupDetail.psVCSDGTAG);
											moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
											moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
											liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
											if (liRetVal != (int)RetVal.SUCCESS)
											{
												oDbTransaction.Rollback();
												loResult.RetVal = -1;
												loResult.Message = "Record Not Added";
												loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
												loResult.WriteError();
												return loResult;
											}
											loResult.RetVal = (int)RetVal.SUCCESS;
										}
									}
								}
							}
						}

						// This chain starts with a plain if rather than else if, so it is tested
						// after the Windows and Oracle checks. Since one type string can equal at
						// most one of the four names, at most one branch runs per entry.
						if (loSession.psMechineType == "Sql Server")
						{
							// Sql Server machines use spSeSqlServerAdd, with the same pVCSOMECH
							// parameter name and psVCSWMECH source as the Oracle branch.
							moDbCommand = moDatabase.GetStoredProcCommand("spSeSqlServerAdd");
							moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
							moDatabase.AddInParameter(moDbCommand, "pVCSOMECH", DbType.String, loSession.psVCSWMECH);
							moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
							moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
							liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
							if (liRetVal != (int)RetVal.SUCCESS)
							{
								loResult.Message = "Error Occured while saving Windows Session";
								loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
								loResult.WriteError();
								oDbTransaction.Rollback();
								loResult.RetVal = -1;
								return loResult;
							}
							// Group and group-info writes repeat the shared pattern. The detail
							// list is read without a null check below, as in the Windows branch.
							for (int liGroup = 0; liGroup < loSession.poArrayListSessionGroups.Count; liGroup++)
							{
								SessionGroups loGroup = (SessionGroups)loSession.poArrayListSessionGroups[liGroup];
								moDbCommand = moDatabase.GetStoredProcCommand("spSegrpAdd");
								moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
								moDatabase.AddInParameter(moDbCommand, "pVCSGMECH", DbType.String, loGroup.psVCSGMECH);
								moDatabase.AddInParameter(moDbCommand, "pVCSGNAME", DbType.String, loGroup.psVCSGNAME);
								moDatabase.AddInParameter(moDbCommand, "pINSGIMAG", DbType.Int32, loGroup.piINSGIMAGE);
								moDatabase.AddInParameter(moDbCommand, "pINSGRISK", DbType.Int32, loGroup.piINSGRISK);
								moDatabase.AddInParameter(moDbCommand, "pVCSGTAG", DbType.String, loGroup.psVCSGTAG);
								moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
								moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
								liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
								if (liRetVal != (int)RetVal.SUCCESS)
								{
									loResult.Message = "Error Occured while saving Windows Session";
									loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
									loResult.WriteError();
									oDbTransaction.Rollback();
									loResult.RetVal = -1;
									return loResult;
								}
								for (int liInfo = 0; liInfo < loGroup.poArrayListSessionGroupInfo.Count; liInfo++)
								{
									SessionGroupInfo loGroupInfo = (SessionGroupInfo)loGroup.poArrayListSessionGroupInfo[liInfo];
									// Group-info row for a Sql Server machine; its status is
									// checked like every other level before its details are
									// written.
									moDbCommand = moDatabase.GetStoredProcCommand("spSeginAdd");
									moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
									moDatabase.AddInParameter(moDbCommand, "pVCSIMECH", DbType.String, loGroupInfo.psVCSIMECH);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPN", DbType.String, loGroupInfo.psVCSIGRPN);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPI", DbType.String, loGroupInfo.psVCSIGRPI);
									moDatabase.AddInParameter(moDbCommand, "pINSIIMGE", DbType.Int32, loGroupInfo.piINSIIMGE);
									moDatabase.AddInParameter(moDbCommand, "pINSIRISK", DbType.Int32, loGroupInfo.piINSIRISK);
									moDatabase.AddInParameter(moDbCommand, "pVCSITAG", DbType.String, loGroupInfo.psVCSITAG);
									moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
									moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
									liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
									if (liRetVal != (int)RetVal.SUCCESS)
									{
										oDbTransaction.Rollback();
										loResult.Message = "Error Occured while saving Windows Session";
										loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
										loResult.WriteError();
										loResult.RetVal = -1;
										return loResult;
									}
									// Each detail is followed at once by its own detail-info rows
									// before the next detail is written, so rows go in
									// depth-first.
									for (int liDetail = 0; liDetail < loGroupInfo.poArrayListSessionGroupDetail.Count; liDetail++)
									{
										SessionGroupDetail loGroupDetail = (SessionGroupDetail)loGroupInfo.poArrayListSessionGroupDetail[liDetail];
										moDbCommand = moDatabase.GetStoredProcCommand("spSegdtAdd");
										moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
										moDatabase.AddInParameter(moDbCommand, "pVCSDMECH", DbType.String, loGroupDetail.psVCSDMECH);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGRNA", DbType.String, loGroupDetail.psVCSDGRNA);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGINF", DbType.String, loGroupDetail.psVCSDGINF);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGDET", DbType.String, loGroupDetail.psVCSDGDET);
										moDatabase.AddInParameter(moDbCommand, "pINSDIMAG", DbType.Int32, loGroupDetail.piINSDIMAG);
										moDatabase.AddInParameter(moDbCommand, "pINSDRISK", DbType.Int32, loGroupDetail.piINSDRISK);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGTAG", DbType.String, loGroupDetail.psVCSDGTAG);
										moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
										moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
										liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
										if (liRetVal != (int)RetVal.SUCCESS)
										{
											oDbTransaction.Rollback();
											loResult.RetVal = -1;
											loResult.Message = "Record Not Added";
											loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
											loResult.WriteError();
											return loResult;
										}
										// Sql Server and Cisco go one level deeper than Windows
										// and Oracle, adding each detail's
										// poArrayListSessionGroupDetailInfo entries, and this list
										// must not be null. Example: a detail with 4 detail-info
										// entries makes 1 spSegdtAdd call followed by 4
										// spSegdtInfoAdd calls.
										for (int liDetailInfo = 0; liDetailInfo < loGroupDetail.poArrayListSessionGroupDetailInfo.Count; liDetailInfo++)
										{
											SessionGroupDetailInfo loDetailInfo = (SessionGroupDetailInfo)loGroupDetail.poArrayListSessionGroupDetailInfo[liDetailInfo];
											// spSegdtInfoAdd receives the session code, five
											// strings and two integers from the entry. The tag is
											// read from psVCINTAG into pVCINGTAG.
											moDbCommand = moDatabase.GetStoredProcCommand("spSegdtInfoAdd");
											moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
											moDatabase.AddInParameter(moDbCommand, "pVCINMECH", DbType.String, loDetailInfo.psVCINMECH);
											moDatabase.AddInParameter(moDbCommand, "pVCINGRNA", DbType.String, loDetailInfo.psVCINGRNA);
											moDatabase.AddInParameter(moDbCommand, "pVCINGINF", DbType.String, loDetailInfo.psVCINGINF);
											moDatabase.AddInParameter(moDbCommand, "pVCINGDET", DbType.String, loDetailInfo.psVCINGDET);
											moDatabase.AddInParameter(moDbCommand, "pVCINGDINF", DbType.String, loDetailInfo.psVCINGDINF);
											moDatabase.AddInParameter(moDbCommand, "pININIMAG", DbType.Int32, loDetailInfo.piININIMAG);
											moDatabase.AddInParameter(moDbCommand, "pININRISK", DbType.Int32, loDetailInfo.piININRISK);
											moDatabase.AddInParameter(moDbCommand, "pVCINGTAG", DbType.String, loDetailInfo.psVCINTAG);
											moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
											moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
											liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
											// A rejected detail-info row undoes the entire
											// session, including rows written for earlier machines
											// in the list.
											if (liRetVal != (int)RetVal.SUCCESS)
											{
												oDbTransaction.Rollback();
												loResult.RetVal = -1;
												loResult.Message = "Record Not Added";
												loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
												loResult.WriteError();
												return loResult;
											}
										}
									}
								}
							}
						}
						else if (loSession.psMechineType == "Cisco")
						{
							// Cisco machines follow the Sql Server pattern down to the detail-info
							// level, but are added through spSeCiscoAdd.
							moDbCommand = moDatabase.GetStoredProcCommand("spSeCiscoAdd");
							moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
							moDatabase.AddInParameter(moDbCommand, "pVCSOMECH", DbType.String, loSession.psVCSWMECH);
							moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
							moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
							liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
							if (liRetVal != (int)RetVal.SUCCESS)
							{
								loResult.Message = "Error Occured while saving Windows Session";
								loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
								loResult.WriteError();
								oDbTransaction.Rollback();
								loResult.RetVal = -1;
								return loResult;
							}
							for (int liGroup = 0; liGroup < loSession.poArrayListSessionGroups.Count; liGroup++)
							{
								SessionGroups loGroup = (SessionGroups)loSession.poArrayListSessionGroups[liGroup];
								moDbCommand = moDatabase.GetStoredProcCommand("spSegrpAdd");
								moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
								moDatabase.AddInParameter(moDbCommand, "pVCSGMECH", DbType.String, loGroup.psVCSGMECH);
								moDatabase.AddInParameter(moDbCommand, "pVCSGNAME", DbType.String, loGroup.psVCSGNAME);
								moDatabase.AddInParameter(moDbCommand, "pINSGIMAG", DbType.Int32, loGroup.piINSGIMAGE);
								moDatabase.AddInParameter(moDbCommand, "pINSGRISK", DbType.Int32, loGroup.piINSGRISK);
								moDatabase.AddInParameter(moDbCommand, "pVCSGTAG", DbType.String, loGroup.psVCSGTAG);
								moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
								moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
								liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
								if (liRetVal != (int)RetVal.SUCCESS)
								{
									loResult.Message = "Error Occured while saving Windows Session";
									loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
									loResult.WriteError();
									oDbTransaction.Rollback();
									loResult.RetVal = -1;
									return loResult;
								}
								for (int liInfo = 0; liInfo < loGroup.poArrayListSessionGroupInfo.Count; liInfo++)
								{
									SessionGroupInfo loGroupInfo = (SessionGroupInfo)loGroup.poArrayListSessionGroupInfo[liInfo];
									moDbCommand = moDatabase.GetStoredProcCommand("spSeginAdd");
									moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
									moDatabase.AddInParameter(moDbCommand, "pVCSIMECH", DbType.String, loGroupInfo.psVCSIMECH);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPN", DbType.String, loGroupInfo.psVCSIGRPN);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPI", DbType.String, loGroupInfo.psVCSIGRPI);
									moDatabase.AddInParameter(moDbCommand, "pINSIIMGE", DbType.Int32, loGroupInfo.piINSIIMGE);
									moDatabase.AddInParameter(moDbCommand, "pINSIRISK", DbType.Int32, loGroupInfo.piINSIRISK);
									moDatabase.AddInParameter(moDbCommand, "pVCSITAG", DbType.String, loGroupInfo.psVCSITAG);
									moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
									moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
									liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
									if (liRetVal != (int)RetVal.SUCCESS)
									{
										oDbTransaction.Rollback();
										loResult.Message = "Error Occured while saving Windows Session";
										loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
										loResult.WriteError();
										loResult.RetVal = -1;
										return loResult;
									}
									// As in the Sql Server branch, both the detail list and each
									// detail's info list are read directly and must be present.
									for (int liDetail = 0; liDetail < loGroupInfo.poArrayListSessionGroupDetail.Count; liDetail++)
									{
										SessionGroupDetail loGroupDetail = (SessionGroupDetail)loGroupInfo.poArrayListSessionGroupDetail[liDetail];
										moDbCommand = moDatabase.GetStoredProcCommand("spSegdtAdd");
										moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
										moDatabase.AddInParameter(moDbCommand, "pVCSDMECH", DbType.String, loGroupDetail.psVCSDMECH);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGRNA", DbType.String, loGroupDetail.psVCSDGRNA);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGINF", DbType.String, loGroupDetail.psVCSDGINF);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGDET", DbType.String, loGroupDetail.psVCSDGDET);
										moDatabase.AddInParameter(moDbCommand, "pINSDIMAG", DbType.Int32, loGroupDetail.piINSDIMAG);
										moDatabase.AddInParameter(moDbCommand, "pINSDRISK", DbType.Int32, loGroupDetail.piINSDRISK);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGTAG", DbType.String, loGroupDetail.psVCSDGTAG);
										moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
										moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
										liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
										if (liRetVal != (int)RetVal.SUCCESS)
										{
											oDbTransaction.Rollback();
											loResult.RetVal = -1;
											loResult.Message = "Record Not Added";
											loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
											loResult.WriteError();
											return loResult;
										}
										for (int liDetailInfo = 0; liDetailInfo < loGroupDetail.poArrayListSessionGroupDetailInfo.Count; liDetailInfo++)
										{
											SessionGroupDetailInfo loDetailInfo = (SessionGroupDetailInfo)loGroupDetail.poArrayListSessionGroupDetailInfo[liDetailInfo];
											moDbCommand = moDatabase.GetStoredProcCommand("spSegdtInfoAdd");
											moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
											moDatabase.AddInParameter(moDbCommand, "pVCINMECH", DbType.String, loDetailInfo.psVCINMECH);
											moDatabase.AddInParameter(moDbCommand, "pVCINGRNA", DbType.String, loDetailInfo.psVCINGRNA);
											moDatabase.AddInParameter(moDbCommand, "pVCINGINF", DbType.String, loDetailInfo.psVCINGINF);
											moDatabase.AddInParameter(moDbCommand, "pVCINGDET", DbType.String, loDetailInfo.psVCINGDET);
											moDatabase.AddInParameter(moDbCommand, "pVCINGDINF", DbType.String, loDetailInfo.psVCINGDINF);
											moDatabase.AddInParameter(moDbCommand, "pININIMAG", DbType.Int32, loDetailInfo.piININIMAG);
											moDatabase.AddInParameter(moDbCommand, "pININRISK", DbType.Int32, loDetailInfo.piININRISK);
											moDatabase.AddInParameter(moDbCommand, "pVCINGTAG", DbType.String, loDetailInfo.psVCINTAG);
											moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
											moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
											liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
											if (liRetVal != (int)RetVal.SUCCESS)
											{
												oDbTransaction.Rollback();
												loResult.RetVal = -1;
												loResult.Message = "Record Not Added";
												loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
												loResult.WriteError();
												return loResult;
											}
										}
									}
								}
							}
						}
					}

					// The commit happens only after every level of every entry has succeeded.
					// Until then every row written in this call belongs to one uncommitted
					// transaction.
					oDbTransaction.Commit();
					// The status is set here however many rows were added, including when the list
					// produced no child rows.
					loResult.RetVal = (int)RetVal.SUCCESS;
					// Closes explicitly before the using block disposes the connection; disposing
					// an already closed connection has no further effect.
					oDbConnection.Close();
				}
			}
			catch (Exception aoExc)
			{
				// Reached for any exception in the try block, including invalid casts, null lists
				// and database errors. By then the using block has already disposed the
				// connection.
				loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
				loResult.Message = aoExc.Message;
				loResult.WriteError();
				// Exceptions are reported with RetVal.FAILURE, while rejected stored-procedure
				// steps above set -1.
				loResult.RetVal = (int)RetVal.FAILURE;
				// Rolls back only while the transaction still reports a connection. A
				// SqlTransaction that has already been committed or rolled back reports null, so
				// this guard avoids a second rollback or a rollback after commit.
				if (oDbTransaction != null && oDbTransaction.Connection != null)
					oDbTransaction.Rollback();
			}
			// Returns the same result object on every path that reaches here, filled by whichever
			// branch ran last.
			return loResult;
		}

		/// <summary>
		/// Adds a new named session with all its machines, groups and details
		/// </summary>
		public UDTResult SessionAdd(ArrayList roArrayListSession, string SessionName)
		{
			// Same save as the unnamed overload, except that the header is created by spSessnAddwN
			// and carries SessionName. Everything after the header is identical: the machine-type
			// branches, the transaction, the error results and the rollbacks.
			int liRetVal = 0;
			int liSessionCode = 0;
			UDTResult loResult = new UDTResult();
			// Captures this overload's own frame, so error Source text names this method and the
			// line where capture happened.
			st = new StackTrace(new StackFrame(true));
			sf = st.GetFrame(0);
			try
			{
				// Replaces the shared database wrapper here, and the shared connection and
				// transaction fields next, overwriting anything left from an earlier call on this
				// instance.
				moDatabase = DataAccessConnection.GetSqlDatabaseConnection();
				oDbConnection = moDatabase.CreateConnection();
				using (oDbConnection)
				{
					oDbConnection.Open();
					oDbTransaction = oDbConnection.BeginTransaction();
					// Header for a named session: SessionName goes into pVCSENAME where the
					// unnamed overload passes null. A null SessionName gives the same parameter
					// value, though to a different procedure.
					moDbCommand = moDatabase.GetStoredProcCommand("spSessnAddwN");
					moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, 0);
					moDatabase.AddInParameter(moDbCommand, "pVCSENAME", DbType.String, SessionName);
					moDatabase.AddInParameter(moDbCommand, "pDTSELAST", DbType.DateTime, null);
					moDatabase.AddOutParameter(moDbCommand, "oCode", DbType.Int32, 4);
					moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
					moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
					// The new session code from oCode feeds every child row below, exactly as in
					// the unnamed overload.
					liSessionCode = (int)moDatabase.GetParameterValue(moDbCommand, "oCode");
					liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
					if (liRetVal != (int)RetVal.SUCCESS)
					{
						loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
						loResult.Message = "Session could not be Saved";
						loResult.WriteError();
						oDbTransaction.Rollback();
						loResult.RetVal = -1;
						return loResult;
					}

					// Same loop and same four machine-type checks as the unnamed overload; an
					// entry of any other type is skipped without error.
					for (int liSession = 0; liSession < roArrayListSession.Count; liSession++)
					{
						Session loSession = (Session)roArrayListSession[liSession];

						// Windows entries write machine, group, info and detail rows, with no
						// detail-info level.
						if (loSession.psMechineType == "Windows")
						{
							moDbCommand = moDatabase.GetStoredProcCommand("spSewinAdd");
							moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
							moDatabase.AddInParameter(moDbCommand, "pVCSWMECH", DbType.String, loSession.psVCSWMECH);
							moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
							moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
							liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
							if (liRetVal != (int)RetVal.SUCCESS)
							{
								loResult.Message = "Error Occured while saving Windows Session";
								loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
								loResult.WriteError();
								oDbTransaction.Rollback();
								loResult.RetVal = -1;
								return loResult;
							}
							for (int liGroup = 0; liGroup < loSession.poArrayListSessionGroups.Count; liGroup++)
							{
								SessionGroups loGroup = (SessionGroups)loSession.poArrayListSessionGroups[liGroup];
								moDbCommand = moDatabase.GetStoredProcCommand("spSegrpAdd");
								moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
								moDatabase.AddInParameter(moDbCommand, "pVCSGMECH", DbType.String, loGroup.psVCSGMECH);
								moDatabase.AddInParameter(moDbCommand, "pVCSGNAME", DbType.String, loGroup.psVCSGNAME);
								moDatabase.AddInParameter(moDbCommand, "pINSGIMAG", DbType.Int32, loGroup.piINSGIMAGE);
								moDatabase.AddInParameter(moDbCommand, "pINSGRISK", DbType.Int32, loGroup.piINSGRISK);
								moDatabase.AddInParameter(moDbCommand, "pVCSGTAG", DbType.String, loGroup.psVCSGTAG);
								moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
								moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
								liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
								if (liRetVal != (int)RetVal.SUCCESS)
								{
									loResult.Message = "Error Occured while saving Windows Session";
									loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
									loResult.WriteError();
									oDbTransaction.Rollback();
									loResult.RetVal = -1;
									return loResult;
								}
								for (int liInfo = 0; liInfo < loGroup.poArrayListSessionGroupInfo.Count; liInfo++)
								{
									SessionGroupInfo loGroupInfo = (SessionGroupInfo)loGroup.poArrayListSessionGroupInfo[liInfo];
									moDbCommand = moDatabase.GetStoredProcCommand("spSeginAdd");
									moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
									moDatabase.AddInParameter(moDbCommand, "pVCSIMECH", DbType.String, loGroupInfo.psVCSIMECH);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPN", DbType.String, loGroupInfo.psVCSIGRPN);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPI", DbType.String, loGroupInfo.psVCSIGRPI);
									moDatabase.AddInParameter(moDbCommand, "pINSIIMGE", DbType.Int32, loGroupInfo.piINSIIMGE);
									moDatabase.AddInParameter(moDbCommand, "pINSIRISK", DbType.Int32, loGroupInfo.piINSIRISK);
									moDatabase.AddInParameter(moDbCommand, "pVCSITAG", DbType.String, loGroupInfo.psVCSITAG);
									moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
									moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
									liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
									if (liRetVal != (int)RetVal.SUCCESS)
									{
										oDbTransaction.Rollback();
										loResult.Message = "Error Occured while saving Windows Session";
										loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
										loResult.WriteError();
										loResult.RetVal = -1;
										return loResult;
									}
									// Each detail row stands alone within its info, but all share
									// the transaction. A failure on the third of three details
									// still undoes the first two along with the header.
									for (int liDetail = 0; liDetail < loGroupInfo.poArrayListSessionGroupDetail.Count; liDetail++)
									{
										SessionGroupDetail loGroupDetail = (SessionGroupDetail)loGroupInfo.poArrayListSessionGroupDetail[liDetail];
										moDbCommand = moDatabase.GetStoredProcCommand("spSegdtAdd");
										moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
										moDatabase.AddInParameter(moDbCommand, "pVCSDMECH", DbType.String, loGroupDetail.psVCSDMECH);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGRNA", DbType.String, loGroupDetail.psVCSDGRNA);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGINF", DbType.String, loGroupDetail.psVCSDGINF);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGDET", DbType.String, loGroupDetail.psVCSDGDET);
										moDatabase.AddInParameter(moDbCommand, "pINSDIMAG", DbType.Int32, loGroupDetail.piINSDIMAG);
										moDatabase.AddInParameter(moDbCommand, "pINSDRISK", DbType.Int32, loGroupDetail.piINSDRISK);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGTAG", DbType.String, loGroupDetail.psVCSDGTAG);
										moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
										moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
										liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
										if (liRetVal != (int)RetVal.SUCCESS)
										{
											oDbTransaction.Rollback();
											loResult.RetVal = -1;
											loResult.Message = "Record Not Added";
											loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
											loResult.WriteError();
											return loResult;
										}
										loResult.RetVal = (int)RetVal.SUCCESS;
									}
								}
							}
						}
						else if (loSession.psMechineType == "Oracle")
						{
							// Oracle entries again go through spSeorlAdd, with psVCSWMECH passed
							// as pVCSOMECH.
							moDbCommand = moDatabase.GetStoredProcCommand("spSeorlAdd");
							moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
							moDatabase.AddInParameter(moDbCommand, "pVCSOMECH", DbType.String, loSession.psVCSWMECH);
							moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
							moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
							liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
							if (liRetVal != (int)RetVal.SUCCESS)
							{
								loResult.Message = "Error Occured while saving Windows Session";
								loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
								loResult.WriteError();
								oDbTransaction.Rollback();
								loResult.RetVal = -1;
								return loResult;
							}
							for (int liGroup = 0; liGroup < loSession.poArrayListSessionGroups.Count; liGroup++)
							{
								SessionGroups loGroup = (SessionGroups)loSession.poArrayListSessionGroups[liGroup];
								moDbCommand = moDatabase.GetStoredProcCommand("spSegrpAdd");
								moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
								moDatabase.AddInParameter(moDbCommand, "pVCSGMECH", DbType.String, loGroup.psVCSGMECH);
								moDatabase.AddInParameter(moDbCommand, "pVCSGNAME", DbType.String, loGroup.psVCSGNAME);
								moDatabase.AddInParameter(moDbCommand, "pINSGIMAG", DbType.Int32, loGroup.piINSGIMAGE);
								moDatabase.AddInParameter(moDbCommand, "pINSGRISK", DbType.Int32, loGroup.piINSGRISK);
								moDatabase.AddInParameter(moDbCommand, "pVCSGTAG", DbType.String, loGroup.psVCSGTAG);
								moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
								moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
								liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
								if (liRetVal != (int)RetVal.SUCCESS)
								{
									loResult.Message = "Error Occured while saving Windows Session";
									loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
									loResult.WriteError();
									oDbTransaction.Rollback();
									loResult.RetVal = -1;
									return loResult;
								}
								for (int liInfo = 0; liInfo < loGroup.poArrayListSessionGroupInfo.Count; liInfo++)
								{
									SessionGroupInfo loGroupInfo = (SessionGroupInfo)loGroup.poArrayListSessionGroupInfo[liInfo];
									moDbCommand = moDatabase.GetStoredProcCommand("spSeginAdd");
									moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
									moDatabase.AddInParameter(moDbCommand, "pVCSIMECH", DbType.String, loGroupInfo.psVCSIMECH);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPN", DbType.String, loGroupInfo.psVCSIGRPN);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPI", DbType.String, loGroupInfo.psVCSIGRPI);
									moDatabase.AddInParameter(moDbCommand, "pINSIIMGE", DbType.Int32, loGroupInfo.piINSIIMGE);
									moDatabase.AddInParameter(moDbCommand, "pINSIRISK", DbType.Int32, loGroupInfo.piINSIRISK);
									moDatabase.AddInParameter(moDbCommand, "pVCSITAG", DbType.String, loGroupInfo.psVCSITAG);
									moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
									moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
									liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
									if (liRetVal != (int)RetVal.SUCCESS)
									{
										oDbTransaction.Rollback();
										loResult.Message = "Error Occured while saving Windows Session";
										loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
										loResult.WriteError();
										loResult.RetVal = -1;
										return loResult;
									}
									// A null detail list is skipped on the Oracle path only, as in
									// the unnamed overload.
									if (loGroupInfo.poArrayListSessionGroupDetail != null)
									{
										for (int liDetail = 0; liDetail < loGroupInfo.poArrayListSessionGroupDetail.Count; liDetail++)
										{
											SessionGroupDetail loGroupDetail = (SessionGroupDetail)loGroupInfo.poArrayListSessionGroupDetail[liDetail];
											moDbCommand = moDatabase.GetStoredProcCommand("spSegdtAdd");
											moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
											moDatabase.AddInParameter(moDbCommand, "pVCSDMECH", DbType.String, loGroupDetail.psVCSDMECH);
											moDatabase.AddInParameter(moDbCommand, "pVCSDGRNA", DbType.String, loGroupDetail.psVCSDGRNA);
											moDatabase.AddInParameter(moDbCommand, "pVCSDGINF", DbType.String, loGroupDetail.psVCSDGINF);
											moDatabase.AddInParameter(moDbCommand, "pVCSDGDET", DbType.String, loGroupDetail.psVCSDGDET);
											moDatabase.AddInParameter(moDbCommand, "pINSDIMAG", DbType.Int32, loGroupDetail.piINSDIMAG);
											moDatabase.AddInParameter(moDbCommand, "pINSDRISK", DbType.Int32, loGroupDetail.piINSDRISK);
											moDatabase.AddInParameter(moDbCommand, "pVCSDGTAG", DbType.String, loGroupDetail.psVCSDGTAG);
											moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
											moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
											liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
											if (liRetVal != (int)RetVal.SUCCESS)
											{
												oDbTransaction.Rollback();
												loResult.RetVal = -1;
												loResult.Message = "Record Not Added";
												loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
												loResult.WriteError();
												return loResult;
											}
											loResult.RetVal = (int)RetVal.SUCCESS;
										}
									}
								}
							}
						}

						// A plain if again, so Sql Server and Cisco are tested after Windows and
						// Oracle; only one of the four names can match.
						if (loSession.psMechineType == "Sql Server")
						{
							moDbCommand = moDatabase.GetStoredProcCommand("spSeSqlServerAdd");
							moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
							moDatabase.AddInParameter(moDbCommand, "pVCSOMECH", DbType.String, loSession.psVCSWMECH);
							moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
							moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
							liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
							if (liRetVal != (int)RetVal.SUCCESS)
							{
								loResult.Message = "Error Occured while saving Windows Session";
								loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
								loResult.WriteError();
								oDbTransaction.Rollback();
								loResult.RetVal = -1;
								return loResult;
							}
							for (int liGroup = 0; liGroup < loSession.poArrayListSessionGroups.Count; liGroup++)
							{
								SessionGroups loGroup = (SessionGroups)loSession.poArrayListSessionGroups[liGroup];
								moDbCommand = moDatabase.GetStoredProcCommand("spSegrpAdd");
								moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
								moDatabase.AddInParameter(moDbCommand, "pVCSGMECH", DbType.String, loGroup.psVCSGMECH);
								moDatabase.AddInParameter(moDbCommand, "pVCSGNAME", DbType.String, loGroup.psVCSGNAME);
								moDatabase.AddInParameter(moDbCommand, "pINSGIMAG", DbType.Int32, loGroup.piINSGIMAGE);
								moDatabase.AddInParameter(moDbCommand, "pINSGRISK", DbType.Int32, loGroup.piINSGRISK);
								moDatabase.AddInParameter(moDbCommand, "pVCSGTAG", DbType.String, loGroup.psVCSGTAG);
								moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
								moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
								liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
								if (liRetVal != (int)RetVal.SUCCESS)
								{
									loResult.Message = "Error Occured while saving Windows Session";
									loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
									loResult.WriteError();
									oDbTransaction.Rollback();
									loResult.RetVal = -1;
									return loResult;
								}
								for (int liInfo = 0; liInfo < loGroup.poArrayListSessionGroupInfo.Count; liInfo++)
								{
									SessionGroupInfo loGroupInfo = (SessionGroupInfo)loGroup.poArrayListSessionGroupInfo[liInfo];
									moDbCommand = moDatabase.GetStoredProcCommand("spSeginAdd");
									moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
									moDatabase.AddInParameter(moDbCommand, "pVCSIMECH", DbType.String, loGroupInfo.psVCSIMECH);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPN", DbType.String, loGroupInfo.psVCSIGRPN);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPI", DbType.String, loGroupInfo.psVCSIGRPI);
									moDatabase.AddInParameter(moDbCommand, "pINSIIMGE", DbType.Int32, loGroupInfo.piINSIIMGE);
									moDatabase.AddInParameter(moDbCommand, "pINSIRISK", DbType.Int32, loGroupInfo.piINSIRISK);
									moDatabase.AddInParameter(moDbCommand, "pVCSITAG", DbType.String, loGroupInfo.psVCSITAG);
									moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
									moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
									liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
									if (liRetVal != (int)RetVal.SUCCESS)
									{
										oDbTransaction.Rollback();
										loResult.Message = "Error Occured while saving Windows Session";
										loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
										loResult.WriteError();
										loResult.RetVal = -1;
										return loResult;
									}
									// Sql Server details are written one at a time, each followed
									// by its detail-info rows.
									for (int liDetail = 0; liDetail < loGroupInfo.poArrayListSessionGroupDetail.Count; liDetail++)
									{
										SessionGroupDetail loGroupDetail = (SessionGroupDetail)loGroupInfo.poArrayListSessionGroupDetail[liDetail];
										moDbCommand = moDatabase.GetStoredProcCommand("spSegdtAdd");
										moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
										moDatabase.AddInParameter(moDbCommand, "pVCSDMECH", DbType.String, loGroupDetail.psVCSDMECH);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGRNA", DbType.String, loGroupDetail.psVCSDGRNA);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGINF", DbType.String, loGroupDetail.psVCSDGINF);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGDET", DbType.String, loGroupDetail.psVCSDGDET);
										moDatabase.AddInParameter(moDbCommand, "pINSDIMAG", DbType.Int32, loGroupDetail.piINSDIMAG);
										moDatabase.AddInParameter(moDbCommand, "pINSDRISK", DbType.Int32, loGroupDetail.piINSDRISK);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGTAG", DbType.String, loGroupDetail.psVCSDGTAG);
										moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
										moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
										liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
										if (liRetVal != (int)RetVal.SUCCESS)
										{
											oDbTransaction.Rollback();
											loResult.RetVal = -1;
											loResult.Message = "Record Not Added";
											loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
											loResult.WriteError();
											return loResult;
										}
										// Detail-info rows for the current detail. Each detail's
										// list must be present, even if empty.
										for (int liDetailInfo = 0; liDetailInfo < loGroupDetail.poArrayListSessionGroupDetailInfo.Count; liDetailInfo++)
										{
											SessionGroupDetailInfo loDetailInfo = (SessionGroupDetailInfo)loGroupDetail.poArrayListSessionGroupDetailInfo[liDetailInfo];
											moDbCommand = moDatabase.GetStoredProcCommand("spSegdtInfoAdd");
											moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
											moDatabase.AddInParameter(moDbCommand, "pVCINMECH", DbType.String, loDetailInfo.psVCINMECH);
											moDatabase.AddInParameter(moDbCommand, "pVCINGRNA", DbType.String, loDetailInfo.psVCINGRNA);
											moDatabase.AddInParameter(moDbCommand, "pVCINGINF", DbType.String, loDetailInfo.psVCINGINF);
											moDatabase.AddInParameter(moDbCommand, "pVCINGDET", DbType.String, loDetailInfo.psVCINGDET);
											moDatabase.AddInParameter(moDbCommand, "pVCINGDINF", DbType.String, loDetailInfo.psVCINGDINF);
											moDatabase.AddInParameter(moDbCommand, "pININIMAG", DbType.Int32, loDetailInfo.piININIMAG);
											moDatabase.AddInParameter(moDbCommand, "pININRISK", DbType.Int32, loDetailInfo.piININRISK);
											moDatabase.AddInParameter(moDbCommand, "pVCINGTAG", DbType.String, loDetailInfo.psVCINTAG);
											moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
											moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
											liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
											if (liRetVal != (int)RetVal.SUCCESS)
											{
												oDbTransaction.Rollback();
												loResult.RetVal = -1;
												loResult.Message = "Record Not Added";
												loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
												loResult.WriteError();
												return loResult;
											}
										}
									}
								}
							}
						}
						else if (loSession.psMechineType == "Cisco")
						{
							// Cisco entries call spSeCiscoAdd, then go through the same four
							// nested levels as Sql Server.
							moDbCommand = moDatabase.GetStoredProcCommand("spSeCiscoAdd");
							moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
							moDatabase.AddInParameter(moDbCommand, "pVCSOMECH", DbType.String, loSession.psVCSWMECH);
							moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
							moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
							liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
							if (liRetVal != (int)RetVal.SUCCESS)
							{
								loResult.Message = "Error Occured while saving Windows Session";
								loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
								loResult.WriteError();
								oDbTransaction.Rollback();
								loResult.RetVal = -1;
								return loResult;
							}
							for (int liGroup = 0; liGroup < loSession.poArrayListSessionGroups.Count; liGroup++)
							{
								SessionGroups loGroup = (SessionGroups)loSession.poArrayListSessionGroups[liGroup];
								moDbCommand = moDatabase.GetStoredProcCommand("spSegrpAdd");
								moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
								moDatabase.AddInParameter(moDbCommand, "pVCSGMECH", DbType.String, loGroup.psVCSGMECH);
								moDatabase.AddInParameter(moDbCommand, "pVCSGNAME", DbType.String, loGroup.psVCSGNAME);
								moDatabase.AddInParameter(moDbCommand, "pINSGIMAG", DbType.Int32, loGroup.piINSGIMAGE);
								moDatabase.AddInParameter(moDbCommand, "pINSGRISK", DbType.Int32, loGroup.piINSGRISK);
								moDatabase.AddInParameter(moDbCommand, "pVCSGTAG", DbType.String, loGroup.psVCSGTAG);
								moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
								moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
								liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
								if (liRetVal != (int)RetVal.SUCCESS)
								{
									loResult.Message = "Error Occured while saving Windows Session";
									loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
									loResult.WriteError();
									oDbTransaction.Rollback();
									loResult.RetVal = -1;
									return loResult;
								}
								for (int liInfo = 0; liInfo < loGroup.poArrayListSessionGroupInfo.Count; liInfo++)
								{
									SessionGroupInfo loGroupInfo = (SessionGroupInfo)loGroup.poArrayListSessionGroupInfo[liInfo];
									moDbCommand = moDatabase.GetStoredProcCommand("spSeginAdd");
									moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
									moDatabase.AddInParameter(moDbCommand, "pVCSIMECH", DbType.String, loGroupInfo.psVCSIMECH);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPN", DbType.String, loGroupInfo.psVCSIGRPN);
									moDatabase.AddInParameter(moDbCommand, "pVCSIGRPI", DbType.String, loGroupInfo.psVCSIGRPI);
									moDatabase.AddInParameter(moDbCommand, "pINSIIMGE", DbType.Int32, loGroupInfo.piINSIIMGE);
									moDatabase.AddInParameter(moDbCommand, "pINSIRISK", DbType.Int32, loGroupInfo.piINSIRISK);
									moDatabase.AddInParameter(moDbCommand, "pVCSITAG", DbType.String, loGroupInfo.psVCSITAG);
									moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
									moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
									liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
									if (liRetVal != (int)RetVal.SUCCESS)
									{
										oDbTransaction.Rollback();
										loResult.Message = "Error Occured while saving Windows Session";
										loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
										loResult.WriteError();
										loResult.RetVal = -1;
										return loResult;
									}
									for (int liDetail = 0; liDetail < loGroupInfo.poArrayListSessionGroupDetail.Count; liDetail++)
									{
										SessionGroupDetail loGroupDetail = (SessionGroupDetail)loGroupInfo.poArrayListSessionGroupDetail[liDetail];
										moDbCommand = moDatabase.GetStoredProcCommand("spSegdtAdd");
										moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
										moDatabase.AddInParameter(moDbCommand, "pVCSDMECH", DbType.String, loGroupDetail.psVCSDMECH);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGRNA", DbType.String, loGroupDetail.psVCSDGRNA);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGINF", DbType.String, loGroupDetail.psVCSDGINF);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGDET", DbType.String, loGroupDetail.psVCSDGDET);
										moDatabase.AddInParameter(moDbCommand, "pINSDIMAG", DbType.Int32, loGroupDetail.piINSDIMAG);
										moDatabase.AddInParameter(moDbCommand, "pINSDRISK", DbType.Int32, loGroupDetail.piINSDRISK);
										moDatabase.AddInParameter(moDbCommand, "pVCSDGTAG", DbType.String, loGroupDetail.psVCSDGTAG);
										moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
										moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
										liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
										if (liRetVal != (int)RetVal.SUCCESS)
										{
											oDbTransaction.Rollback();
											loResult.RetVal = -1;
											loResult.Message = "Record Not Added";
											loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
											loResult.WriteError();
											return loResult;
										}
										// Deepest level for Cisco. A rejected row here also rolls
										// back the named session header created at the start.
										for (int liDetailInfo = 0; liDetailInfo < loGroupDetail.poArrayListSessionGroupDetailInfo.Count; liDetailInfo++)
										{
											SessionGroupDetailInfo loDetailInfo = (SessionGroupDetailInfo)loGroupDetail.poArrayListSessionGroupDetailInfo[liDetailInfo];
											moDbCommand = moDatabase.GetStoredProcCommand("spSegdtInfoAdd");
											moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, liSessionCode);
											moDatabase.AddInParameter(moDbCommand, "pVCINMECH", DbType.String, loDetailInfo.psVCINMECH);
											moDatabase.AddInParameter(moDbCommand, "pVCINGRNA", DbType.String, loDetailInfo.psVCINGRNA);
											moDatabase.AddInParameter(moDbCommand, "pVCINGINF", DbType.String, loDetailInfo.psVCINGINF);
											moDatabase.AddInParameter(moDbCommand, "pVCINGDET", DbType.String, loDetailInfo.psVCINGDET);
											moDatabase.AddInParameter(moDbCommand, "pVCINGDINF", DbType.String, loDetailInfo.psVCINGDINF);
											moDatabase.AddInParameter(moDbCommand, "pININIMAG", DbType.Int32, loDetailInfo.piININIMAG);
											moDatabase.AddInParameter(moDbCommand, "pININRISK", DbType.Int32, loDetailInfo.piININRISK);
											moDatabase.AddInParameter(moDbCommand, "pVCINGTAG", DbType.String, loDetailInfo.psVCINTAG);
											moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
											moDataSet = moDatabase.ExecuteDataSet(moDbCommand, oDbTransaction);
											liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
											if (liRetVal != (int)RetVal.SUCCESS)
											{
												oDbTransaction.Rollback();
												loResult.RetVal = -1;
												loResult.Message = "Record Not Added";
												loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
												loResult.WriteError();
												return loResult;
											}
										}
									}
								}
							}
						}
					}

					// Commits the named session header and all its rows as one unit.
					oDbTransaction.Commit();
					loResult.RetVal = (int)RetVal.SUCCESS;
					oDbConnection.Close();
				}
			}
			catch (Exception aoExc)
			{
				// The exception path matches the unnamed overload: the message comes from the
				// exception, RetVal is FAILURE, and a rollback runs only while the transaction
				// still reports a connection.
				loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
				loResult.Message = aoExc.Message;
				loResult.WriteError();
				loResult.RetVal = (int)RetVal.FAILURE;
				if (oDbTransaction != null && oDbTransaction.Connection != null)
					oDbTransaction.Rollback();
			}
			// Returns the result filled by the last branch that ran.
			return loResult;
		}

		/// <summary>
		/// Deletes a session by its code
		/// </summary>
		public UDTResult SessionDelete(int riINSECODE)
		{
			// Status from spSessnDelete1's oRetVal output, compared with RetVal.SUCCESS below.
			int liRetVal = 0;
			UDTResult loResult = new UDTResult();
			// Captures this method's frame for the Source text of error results.
			st = new StackTrace(new StackFrame(true));
			sf = st.GetFrame(0);
			try
			{
				// Opens no connection or transaction here; the single delete runs on its own.
				moDatabase = DataAccessConnection.GetSqlDatabaseConnection();
				// Deletes by session code with one stored procedure call. This class issues no
				// separate deletes for machines, groups or details.
				moDbCommand = moDatabase.GetStoredProcCommand("spSessnDelete1");
				moDatabase.AddInParameter(moDbCommand, "pINSECODE", DbType.Int32, riINSECODE);
				moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
				// Called without a transaction, so the library opens and closes a connection for
				// this one command.
				moDataSet = moDatabase.ExecuteDataSet(moDbCommand);
				// A NULL oRetVal makes the cast throw, which leads to the catch block.
				liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
				// Success sets both the status and the confirmation message; the message carries
				// no row count.
				if (liRetVal == (int)RetVal.SUCCESS)
				{
					loResult.Message = "Record(s) Deleted";
					loResult.RetVal = (int)RetVal.SUCCESS;
				}
				else
				{
					// Any status other than SUCCESS returns -1, with the Source text set and the
					// result passed to WriteError.
					loResult.RetVal = -1;
					loResult.Message = "Error Occured while Deleting the Session";
					loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
					loResult.WriteError();
					return loResult;
				}
			}
			catch (Exception aoExc)
			{
				// Exceptions, such as a failed connection or a NULL output cast, give RetVal
				// FAILURE. There is no transaction to roll back here.
				loResult.Message = aoExc.Message;
				loResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
				loResult.WriteError();
				loResult.RetVal = (int)RetVal.FAILURE;
			}
			// Returns the same result object on both the success path and the exception path.
			return loResult;
		}
	}
}
