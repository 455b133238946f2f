/*
 * Holds an OLE DB connection to the Jet database unicodedb.mdb and fills DataTables from SELECT
 * statements. One overload runs plain SQL and the other binds positional parameter values. Both
 * write any exception message to eLog.txt and return null instead of throwing.
 */
using System;
using System.IO;
using System.Data.OleDb;
using System.Data;

namespace NikoshConverter
{
    public class DTBDataLib
    {
        /// <summary>
        /// Public and created unopened. OleDbDataAdapter.Fill opens a closed connection for the
        /// query and closes it again afterwards.
        /// </summary>
        public OleDbConnection m_Conn;
        //Fields.
        public static string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=unicodedb.mdb";
         

       //Constructors.
        public DTBDataLib()
        {
            // Reads the static connectionString at construction, so a later change to it affects
            // only instances created afterwards.
            m_Conn = new OleDbConnection(connectionString);
        }
        //Method to get data from the database as a datatable.
        public DataTable  GetTable(String SQL) 
        {
            try
            {

                OleDbDataAdapter objAdapter1;
                OleDbCommand objCommand= new OleDbCommand();

                objCommand.CommandText = SQL;
                objCommand.Connection = m_Conn;
                objAdapter1 = new OleDbDataAdapter(objCommand);

                //create a datatable so as to call Fill() method on OleDbDataAdapter instance.                
                DataTable dtable = new DataTable();                

                objAdapter1.Fill(dtable);                
                //return the result datatable.    
                return dtable;


            }
            catch (Exception ex)
            {

                string FilePath = Directory.GetCurrentDirectory() + "\\eLog.txt";
                FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
                StreamWriter strw = new StreamWriter(fs);
                strw.Write(ex.Message);
                strw.Flush();
                strw.Close();
                return null;
            }
           
        }

        //Method to get data from the database as a datatable, binding the values to the positional parameters.
        public DataTable GetTable(String SQL, params object[] values)
        {
            try
            {

                OleDbDataAdapter objAdapter1;
                OleDbCommand objCommand = new OleDbCommand();

                objCommand.CommandText = SQL;
                objCommand.Connection = m_Conn;
                // values is null only when a caller passes null explicitly. An empty array adds no
                // parameters.
                if (values != null)
                {
                    foreach (object value in values)
                    {
                        // OLE DB binds ? placeholders by position and ignores the name, so values
                        // must come in the same order as the ? marks. A null value is sent as an
                        // empty string.
                        objCommand.Parameters.AddWithValue("?", value ?? string.Empty);
                    }
                }
                objAdapter1 = new OleDbDataAdapter(objCommand);

                DataTable dtable = new DataTable();

                objAdapter1.Fill(dtable);
                return dtable;


            }
            catch (Exception ex)
            {

                // Overwrites eLog.txt in the same way as the other catch blocks.
                string FilePath = Directory.GetCurrentDirectory() + "\\eLog.txt";
                FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
                StreamWriter strw = new StreamWriter(fs);
                strw.Write(ex.Message);
                strw.Flush();
                strw.Close();
                return null;
            }

        }
    }
}
