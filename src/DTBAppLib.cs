/*
 * Runs read-only queries against the character-mapping tables of the Jet database and returns each
 * result as a DataTable, most of them filtered to one mapping font. Every query method builds a
 * SQL string with a positional ? placeholder where a font is needed and passes it, with the font,
 * to DTBDataLib.GetTable, which binds the value and fills the table. Failures reach the caller as
 * null: either GetTable logs and returns null, or this class's own catch writes the exception
 * message to eLog.txt and returns null. The error Hashtable and its private setters hold Src, Msg
 * and Location entries, but the query methods do not write to it.
 */
using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Data.OleDb;

namespace NikoshConverter
{
   public class DTBAppLib
    {
        /// <summary>
        /// Created in the constructor and shared by every query method. Its connection is not
        /// opened here; each adapter fill in DTBDataLib opens and closes it.
        /// </summary>
        private DTBDataLib _dataAccess;
        //Hashtable object to maintain information on application errors. 
        private Hashtable _errObj;
        //Constructor. 
        public DTBAppLib()
        {
            _dataAccess = new DTBDataLib();
            // Starts empty, so Src, Msg and Location are absent until SetError or ClearErrors
            // writes them, and reading a missing key from a Hashtable yields null.
            _errObj = new Hashtable();		//Instantiate the Hashtable. 
        }


        //Return Error information in this public property. 
        public Hashtable ErrorObject
        {
            get
            {
                // Returns the live instance rather than a copy, so a caller holding it sees any
                // later SetError or ClearErrors writes.
                return _errObj;
            }
        } //--> end of Error Object property.

        //Method to set the Error Object
        private void SetError(Exception exp)
        {
            //Format the Error Information Hashtable. 
            _errObj["Src"] = exp.Source;
            // Each call overwrites the previous entries, so the table only ever describes the most
            // recent error.
            _errObj["Msg"] = exp.Message;
            // StackTrace is null for an exception that was created but never thrown, and that null
            // is stored as is.
            _errObj["Location"] = exp.StackTrace;
        } //--> End of SetError method.

        //Method to set error object when the calling function already received
        //an error hashtable from one of the libraries but wants to clear this 
        //error information. This was it can continue processing without having
        //to windows to manage this.
        private void SetError(System.Collections.Hashtable errObject)
        {
            //Format the Error Information Hashtable. 
            _errObj["Src"] = errObject["Src"];
            // Copies the three entries from another error table. A key missing there is read as
            // null and stored as null here.
            _errObj["Msg"] = errObject["Msg"];
            _errObj["Location"] = errObject["Location"];
        } //--> End of SetError method.

        //Method to clear the error information. 
        private void ClearErrors()
        {
            //Format the Error Information Hashtable. 
            _errObj["Src"] = string.Empty;
            // Stores empty strings rather than removing the keys, so lookups after clearing return
            // string.Empty instead of null.
            _errObj["Msg"] = string.Empty;
            _errObj["Location"] = string.Empty;
        } //--> End of ClearErrors method. 

       /// <summary>
       /// Returns every column of the tblconjunction rows whose mapfont equals font, ordered by id.
       /// There is no type filter, so this is the font's full mapping set.
       /// </summary>
       public DataTable getUnicodeTable(string  font)
       { 

           // This empty table is replaced by whatever GetTable returns, including null when the
           // query fails, so callers must test for null and not only for zero rows.
           DataTable table = new DataTable();
           try
           {
               string query = "SELECT * from tblconjunction where mapfont=? order by id";
               // GetTable catches its own exceptions and returns null, so a database error is
               // returned from here without entering the catch below.
               table = _dataAccess.GetTable(query, font);
               return table;
               

           }

           catch (Exception ex)
           {
               
               // The log path is built from the process's current working directory, which may
               // differ from the executable's folder.
               string FilePath = Directory.GetCurrentDirectory() + "\\eLog.txt";
               // FileMode.Create truncates an existing eLog.txt, so the file holds only the latest
               // message; every method below repeats this pattern.
               FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
               StreamWriter strw = new StreamWriter(fs);
               strw.Write(ex.Message);
               strw.Flush();
               strw.Close();
               return null;
           }

       }

       /// <summary>
       /// Matches rows whose type contains "mod" anywhere, so 'modifier', 'modx', 'spmod',
       /// 'spmodex', 'spmodp' and 'sspmod' all qualify. Only the two mapping columns are returned.
       /// </summary>
       public DataTable getModifiersUnicode(string font)
       {

           DataTable table = new DataTable();
           try
           {
               // Orders by charunicode descending, the same order getCharectermap uses.
               string query = "SELECT charunicode , charansi from tblconjunction where type like '%mod%' and mapfont=? order by charunicode desc";
               table = _dataAccess.GetTable(query, font);
               return table;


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


       /// <summary>
       /// Combines base-like and mod-like rows for the font. DISTINCT collapses rows whose
       /// charunicode and charansi pair repeats across types.
       /// </summary>
       public DataTable getCharectermap(string font)
       {

           DataTable table = new DataTable();
           try
           {
               string query = "SELECT distinct charunicode , charansi from tblconjunction where mapfont=? and (type like '%base%' or type like '%mod%') order by charunicode desc";
               table = _dataAccess.GetTable(query, font);
               return table;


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

       /// <summary>
       /// Matches the exact type 'modifier' only, unlike the substring match in
       /// getModifiersUnicode.
       /// </summary>
       public DataTable getModifiersOnlyUnicode(string font)
       {

           DataTable table = new DataTable();
           try
           {
               // len(charansi) desc puts the longest ANSI strings first, so a three-character
               // entry comes before a one-character one. Rows of equal length have no defined
               // order among themselves.
               string query = "SELECT charunicode , charansi from tblconjunction where type='modifier' and mapfont=? order by len(charansi) desc";
               table = _dataAccess.GetTable(query, font);
               return table;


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

       
       /// <summary>
       /// Returns only rows typed exactly 'spmod', in id order.
       /// </summary>
       public DataTable getSpModifierHighUnicode(string font)
       {

           DataTable table = new DataTable();
           try
           {
               string query = "SELECT charunicode , charansi from tblconjunction where type='spmod' and mapfont=? order by id";
               table = _dataAccess.GetTable(query, font);
               return table;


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

       /// <summary>
       /// Returns all columns for the two multi-part types. Sorting type descending as text places
       /// every 'spmodex' row before every 'modx' row, because 's' sorts after 'm'.
       /// </summary>
       public DataTable getSModifierMultipleUnicode(string font)
       {

           DataTable table = new DataTable();
           try
           {
               string query = "SELECT * from tblconjunction where (type='spmodex' or type='modx') and mapfont=? order by type desc";
               table = _dataAccess.GetTable(query, font);
               return table;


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

       /// <summary>
       /// Returns the two mapping columns for types 'modx', 'spmodex' and 'spmod', in id order.
       /// </summary>
       public DataTable getModx(string font)
       {

           DataTable table = new DataTable();
           try
           {

               // A row matching one of the three listed types already differs from 'sspmod', so
               // the extra condition leaves the result unchanged.
               string query = "SELECT charunicode , charansi from tblconjunction where (type='modx' or type='spmodex' or type='spmod') and type<>'sspmod' and mapfont=? order by id";
               table = _dataAccess.GetTable(query, font);
               return table;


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

       /// <summary>
       /// Returns only rows typed exactly 'spmodp', in id order.
       /// </summary>
       public DataTable getModifierPlusUnicode(string font)
       {

           DataTable table = new DataTable();
           try
           {
               string query = "SELECT charunicode , charansi from tblconjunction where type='spmodp' and mapfont=? order by id";
               table = _dataAccess.GetTable(query, font);
               return table;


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

       public DataTable getBaseUni(string font)
       {

           DataTable table = new DataTable();
           try
           {
              
               // '%base%' matches any type containing "base", not only the exact word.
               string query = "SELECT charunicode , charansi from tblconjunction where type like '%base%' and mapfont=? order by id";
               table = _dataAccess.GetTable(query, font);
               return table;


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

       /// <summary>
       /// Returns the rows typed 'Symbol' for the font, in id order.
       /// </summary>
       public DataTable getsymbol(string font)
       {

           DataTable table = new DataTable();
           try
           {
               string query = "SELECT charunicode , charansi from tblconjunction where type='Symbol' and mapfont=? order by id";
               table = _dataAccess.GetTable(query, font);
               return table;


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

       /// <summary>
       /// Takes no font, so it uses the single-argument GetTable overload and reads the whole
       /// fontmap table.
       /// </summary>
       public DataTable getFonts()
       {

           DataTable table = new DataTable();
           try
           {
               string query = "SELECT * FROM fontmap order by fontname desc";
               table = _dataAccess.GetTable(query);
               return table;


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

       /// <summary>
       /// Lists each distinct mapfont value in descending order. These are the values that the font
       /// argument of the other queries is compared with.
       /// </summary>
       public DataTable getMaps()
       {

           DataTable table = new DataTable();
           try
           {
               string query = "SELECT DISTINCT Mapfont FROM tblconjunction order by Mapfont desc";
               table = _dataAccess.GetTable(query);
               return table;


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

       /// <summary>
       /// Returns every column of the rows marked positions='L' for the font. With no ORDER BY, the
       /// row order is whatever the database returns.
       /// </summary>
       public DataTable getleft(string font)
       {

           DataTable table = new DataTable();
           try
           {
               string query = "SELECT * FROM tblconjunction where positions='L' and mapfont=?";
               table = _dataAccess.GetTable(query, font);
               return table;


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

       /// <summary>
       /// Does the same as getleft for positions='R', but returns only the two mapping columns. The
       /// order is likewise unspecified.
       /// </summary>
       public DataTable getright(string font)
       {

           DataTable table = new DataTable();
           try
           {
               string query = "select charunicode , charansi from tblconjunction where positions='R' and mapfont=?";
               table = _dataAccess.GetTable(query, font);
               return table;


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

       /// <summary>
       /// Reads the Symbol column of the Symbols table, independent of any font.
       /// </summary>
       public DataTable getSpSymbol()
       {

           DataTable table = new DataTable();
           try
           {
               string query = "select Symbol from Symbols";
               table = _dataAccess.GetTable(query);
               return table;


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





    }
}
