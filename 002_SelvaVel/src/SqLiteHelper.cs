using System;
using System.Data;
using System.Data.SQLite;

/// <summary>
/// Wraps one SQLite connection. Every command runs on m_dbConnection, so InitOperation must have
/// run before any other call.
/// </summary>
public class SqLiteHelper
{
    public  string DBPath = null;
    /// <summary>
    /// The database handle.
    /// </summary>
    private SQLiteConnection m_dbConnection;
    /// <summary>
    /// Initializes a new instance of the SQLite class.
    /// </summary>
    public SqLiteHelper()
    {
        // This is a relative path, so the file is resolved against the process working directory.
        this.DBPath = "ZenvofenData.db";
    }

    public SqLiteHelper(string DBPath)
    {
        this.DBPath = DBPath;
    }

    #region  Open\CreateTable\Close DB
    /// <summary>
    /// Initializes this instance. Set the database path, create and open the database.
    /// </summary>
    /// <returns>if success, return true; otherwise return false</returns>
    public bool InitOperation()
    {
        // OpenConnection logs its own errors and does not rethrow, so the result is whether the
        // connection it left is open.
        try
        {
            CreateConnection(DBPath);
            return m_dbConnection != null && m_dbConnection.State == ConnectionState.Open;
        }
        catch
        {
            Log.Write("SqLiteHelper", "CreateSQliteDB failed");
            return false;
        }
    }

    public bool InitOperation(string DBPath)
    {
        this.DBPath = DBPath;
        return InitOperation();
    }

    private void CreateConnection(string path)
    {
        if (System.IO.File.Exists(path))
        {
            OpenConnection(path);
        }
        else
        {
            System.Data.SQLite.SQLiteConnection.CreateFile(path);
            OpenConnection(path);
        }
    }

    private void OpenConnection(string path)
    {
        string str = "Data Source =" + path + ";";
        try
        {
            // Any earlier connection is closed and disposed first, so a repeated InitOperation
            // replaces the handle instead of holding two.
            CloseConnection();
            m_dbConnection = new System.Data.SQLite.SQLiteConnection(str);
            m_dbConnection.Open();
        }
        catch (Exception ex)
        {
            Log.Write("SqLiteHelper", ex.ToString());
        }
    }

    public void CloseConnection()
    {
        try
        {
            // This leaves m_dbConnection null, so a second call finds nothing to close and does
            // nothing.
            if (m_dbConnection != null && m_dbConnection.State != ConnectionState.Closed)
            {
                m_dbConnection.Close();
            }

            if (m_dbConnection != null)
            {
                m_dbConnection.Dispose();
            }
            m_dbConnection = null;
        }
        catch (Exception ex)
        {
            Log.Write("SqLiteHelper", ex.ToString());
        }
    }

    private SQLiteCommand m_command;
    private SQLiteTransaction m_transaction;

    /// <summary>
    /// Needs an open connection. Each call replaces m_transaction, so pair every call with one
    /// CommitTransaction before opening the next.
    /// </summary>
    public void OpenTransaction()
    {
        m_transaction = m_dbConnection.BeginTransaction();
        m_command = m_dbConnection.CreateCommand();
        m_command.Transaction = m_transaction;
    }

    public void CommitTransaction()
    {
        // Only valid after OpenTransaction. m_transaction is not cleared afterwards.
        m_transaction.Commit();
    }

    public void RollbackTransaction()
    {
        m_transaction.Rollback();
    }

    /// <summary>
    /// Creates the table.
    /// </summary>
    /// <param name="TableName">Name of the table.</param>
    /// <param name="ColNameArr">The col name arr.</param>
    /// <param name="ColTypeArr">The col type arr.</param>
    /// <returns>If sucess, return true, otherwise false</returns>
    public bool CreateTable(string TableName, string[] ColNameArr, string[] ColTypeArr)
    {
        // Both arrays must be non-empty and the same length. Otherwise no SQL is sent and false is
        // returned.
        if (ColNameArr.Length != ColTypeArr.Length || ColNameArr.Length == 0)
            return false;

        // Example: names {"id","hp"} with types {"INTEGER","REAL"} give "CREATE TABLE  t (id
        // INTEGER,hp REAL)".
        string Command = "CREATE TABLE  " + TableName + " (";
        for (int i = 0; i < ColNameArr.Length - 1; i++)
        {
            Command += ColNameArr[i] + " " + ColTypeArr[i] + ",";
        }
        Command += ColNameArr[ColNameArr.Length - 1] + " " + ColTypeArr[ColNameArr.Length - 1] + ")";

        return ExecuteNonQuery(Command);
    }

    /// <summary>Runs SQL statements that take no values, such as a schema.</summary>
    public void ExecuteScript(string script)
    {
        ExecuteNonQuery(script);
    }

    public bool DropTable(string TableName)
    {
        string Command = "DROP TABLE  " + TableName;
        return ExecuteNonQuery(Command);
    }
    #endregion

    public bool InsertValues(string TableName, string[] values)
    {
        // No column list is sent, so values needs at least one entry, one per table column, in the
        // table's column order.
        string Command = "insert into " + TableName + " values (";

        // Example: three values give "insert into t values (@0,@1,@2)".
        for (int i = 0; i < values.Length - 1; i++)
        {
            Command += "@" + i + ",";
        }
        Command += "@" + (values.Length - 1) + ")";

        return ExecuteNonQuery(Command, values);
    }

    public bool UpdataValues(string TableName, string[] colNames, string[] colValues)
    {
        return false;
    }

    public SQLiteDataReader ReadFullTable(string tableName)
    {
        // The caller must close the returned reader.
        string queryString = "SELECT * FROM " + tableName;
        return ExecuteQuery(queryString);
    }

    #region basic operate
    /// <summary>
    /// Executes the query.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <returns>SQLiteDateReader.</returns>
    private System.Data.SQLite.SQLiteDataReader ExecuteQuery(string command)
    {
        System.Data.SQLite.SQLiteCommand dbCommand = new System.Data.SQLite.SQLiteCommand(command, m_dbConnection);
        return dbCommand.ExecuteReader();
    }

    /// <summary>
    /// Executes the non query.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <returns></returns>
    private bool ExecuteNonQuery(string command)
    {
        using System.Data.SQLite.SQLiteCommand dbCommand = new System.Data.SQLite.SQLiteCommand(command, m_dbConnection);

        dbCommand.ExecuteNonQuery();

        // Statements such as CREATE and DROP affect no rows; a failure throws instead.
        return true;
    }

    /// <summary>
    /// Executes the non query.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="values">The values.</param>
    /// <returns></returns>
    private bool ExecuteNonQuery(string command, string[] values)
    {
        using System.Data.SQLite.SQLiteCommand dbCommand = new System.Data.SQLite.SQLiteCommand(command, m_dbConnection);

        for (int i = 0; i < values.Length; i++)
        {
            // The names "0", "1", ... match the @0, @1 placeholders built in InsertValues. Every
            // value is bound as a string.
            dbCommand.Parameters.AddWithValue("" + i, values[i]);
        }

        int state = dbCommand.ExecuteNonQuery();

        return state == 0 ? false : true;
    }
    #endregion
}
