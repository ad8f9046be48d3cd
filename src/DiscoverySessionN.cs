/*
 * Loads discovery session data through stored procedures using Enterprise Library Data, and wraps
 * the tables, a status code and any error text in a UDTResult. GetSession first runs a Windows
 * list procedure. Only when that procedure's output return value signals success does it run the
 * Oracle, SQL Server and Cisco procedures, gathering each first table under a fixed name into one
 * new DataSet. GetSessionName runs a single list procedure and returns its first table. Both
 * methods reuse the same instance fields for the database, command, result set and diagnostic
 * frame, reassigning them on every call.
 */
using System;
using WelnoRel.SAMS.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using WelnoRel.SAMS.UDT;
using System.Diagnostics;

namespace WelnoRel.SAMS.BusinessLogicLayer
{
    /// <summary>
    /// It is a Discovery Session BLS
    /// </summary>
    public class DiscoverySessionN
    {
        /// <summary>
        /// Each field is reassigned near the start of a call before it is read, so no value carries
        /// over from one call to the next.
        /// </summary>
        Database moDatabase;
        DbCommand moDbCommand;
        DataSet moDataSet;

        //Diagnostic
        StackTrace st;
        /// <summary>
        /// Captured frame whose file name, method name and line number go into the Source text of
        /// logged errors.
        /// </summary>
        StackFrame sf;
        
        /// <summary>
        /// Gets the session.
        /// </summary>
        /// <param name="riINSECODE">The ri INSECODE.</param>
        /// <returns></returns>
        public UDTResult GetSession(int riINSECODE)
        {
            int liRetVal = 0;
            UDTResult loUDTResult = new UDTResult();

            //Diagnostic
            st = new StackTrace(new StackFrame(true));
            // The trace is built from a frame created right here, so frame 0 describes this method
            // rather than its caller; GetFileName can return null when symbol information is
            // missing, which leaves that part of Source empty.
            sf = st.GetFrame(0);
            
            try
            {
                moDatabase = DataAccessConnection.GetSqlDatabaseConnection();
                moDbCommand = moDatabase.GetStoredProcCommand("spSessnWinList1");
                
                moDatabase.AddInParameter(moDbCommand, "@pINSECODE", DbType.Int32, riINSECODE);
                // The 4-byte output parameter is read after execution; if the procedure leaves it
                // as DBNull, the int cast throws and the catch reports FAILURE.
                moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
                moDataSet = moDatabase.ExecuteDataSet(moDbCommand);
                liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
                
                // The other three lists are queried only when the Windows list succeeds; any other
                // code gives Record Not Found.
                if (liRetVal == (int)RetVal.SUCCESS)
                {
                    loUDTResult.RetVal = (int)RetVal.SUCCESS;
                    loUDTResult.DataSet = new DataSet();
                    // The table is named before copying so the copy keeps the name; a copy is
                    // needed because a table that belongs to another DataSet cannot be added to a
                    // second one.
                    moDataSet.Tables[0].TableName = "Windows";
                    loUDTResult.DataSet.Tables.Add(moDataSet.Tables[0].Copy());

                    // A fresh command is built for each procedure, so the parameters from the
                    // previous call are not carried over.
                    moDbCommand = moDatabase.GetStoredProcCommand("spSessnOraList1");
                    moDatabase.AddInParameter(moDbCommand, "@pINSECODE", DbType.Int32, riINSECODE);
                    moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
                    moDataSet = moDatabase.ExecuteDataSet(moDbCommand);
                    liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");

                    // A non-success code here only leaves out this table, and RetVal stays SUCCESS
                    // from the Windows step; for example, if Oracle fails and SqlServer succeeds,
                    // the result holds Windows and SqlServer.
                    if (liRetVal == (int)RetVal.SUCCESS)
                    {
                        loUDTResult.RetVal = (int)RetVal.SUCCESS;
                        moDataSet.Tables[0].TableName = "Oracle";
                        loUDTResult.DataSet.Tables.Add(moDataSet.Tables[0].Copy());
                    }

                    moDbCommand = moDatabase.GetStoredProcCommand("spSessnSqlServerList1");
                    moDatabase.AddInParameter(moDbCommand, "@pINSECODE", DbType.Int32, riINSECODE);
                    moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
                    moDataSet = moDatabase.ExecuteDataSet(moDbCommand);
                    liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
                    
                    if (liRetVal == (int)RetVal.SUCCESS)
                    {
                        loUDTResult.RetVal = (int)RetVal.SUCCESS;
                        moDataSet.Tables[0].TableName = "SqlServer";
                        loUDTResult.DataSet.Tables.Add(moDataSet.Tables[0].Copy());
                    }
                    moDbCommand = moDatabase.GetStoredProcCommand("spSessnCiscoList1");
                    moDatabase.AddInParameter(moDbCommand, "@pINSECODE", DbType.Int32, riINSECODE);
                    moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
                    moDataSet = moDatabase.ExecuteDataSet(moDbCommand);
                    liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");

                    if (liRetVal == (int)RetVal.SUCCESS)
                    {
                        loUDTResult.RetVal = (int)RetVal.SUCCESS;
                        moDataSet.Tables[0].TableName = "Cisco";
                        loUDTResult.DataSet.Tables.Add(moDataSet.Tables[0].Copy());
                    }
                }
                else
                {
                    loUDTResult.Message = "Record Not Found";
                    loUDTResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
                    loUDTResult.WriteError();
                    // Logging happens first, then the status becomes the result object's own
                    // RecNotFound value.
                    loUDTResult.RetVal = loUDTResult.RecNotFound;
                }
            }
            catch (Exception e)
            {
                // Connection or query exceptions land here as FAILURE, and any tables already
                // added remain in loUDTResult.DataSet.
                loUDTResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
                loUDTResult.Message = e.Message;
                loUDTResult.WriteError();
                loUDTResult.RetVal = (int)RetVal.FAILURE;
            }
            return loUDTResult;
        }

        /// <summary>
        /// Gets the name of the session.
        /// </summary>
        /// <returns></returns>
        public UDTResult GetSessionName()
        {
            int liRetVal = 0;
            UDTResult loUDTResult = new UDTResult();

            //Diagnostic
            st = new StackTrace(new StackFrame(true));
            sf = st.GetFrame(0);

            try
            {

                moDatabase = DataAccessConnection.GetSqlDatabaseConnection();
                // This procedure takes no input parameters; only the return-value output is bound.
                moDbCommand = moDatabase.GetStoredProcCommand("spSessnList");
                
                moDatabase.AddOutParameter(moDbCommand, "oRetVal", DbType.Int32, 4);
                moDataSet = moDatabase.ExecuteDataSet(moDbCommand);
                liRetVal = (int)moDatabase.GetParameterValue(moDbCommand, "oRetVal");
                if (liRetVal == (int)RetVal.SUCCESS)
                {
                    loUDTResult.RetVal = (int)RetVal.SUCCESS;
                    // The first table is handed over by reference, not copied, so it stays
                    // attached to moDataSet.
                    loUDTResult.DataTable = moDataSet.Tables[0];
                }
                else
                {
                    loUDTResult.Message = "Record Not Found";
                    loUDTResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
                    loUDTResult.WriteError();
                    loUDTResult.RetVal = loUDTResult.RecNotFound;
                }
            }
            catch (Exception e)
            {
                loUDTResult.Message = e.Message;
                // Unlike GetSession, the message is set before the source here, but both are in
                // place before WriteError is called.
                loUDTResult.Source = "FileName: " + sf.GetFileName() + "\r\nMethod: " + sf.GetMethod().Name + " \r\nLine#: " + sf.GetFileLineNumber();
                loUDTResult.WriteError();
                loUDTResult.RetVal = (int)RetVal.FAILURE;
            }

            return loUDTResult;
        }

    }
}
