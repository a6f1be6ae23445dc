/*
 * Sets up SQL Server for the application's database by sending generated T-SQL batches through a
 * FunciotnClass helper: a login with database rights, Transparent Data Encryption with a backed-up
 * certificate, a call to usp_update_masking_on_column, and a logon trigger. The methods do not
 * call one another. Each one builds its text in the shared SqlCommand field or passes a string
 * directly, and the database name always comes from the helper's connection string.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class DatabaseEncryption
{
    FunciotnClass functionClassObj = new FunciotnClass();
    /// <summary>
    /// A scratch buffer shared by the methods. Each one overwrites it completely before use, so no
    /// text carries over between calls.
    /// </summary>
    string SqlCommand = "";
    public DatabaseEncryption()
    {
    }
    public void CreateNewUsers()
    {
        
       // Creates the login once per server and its database rights once per database; GRANT VIEW SERVER STATE comes last
       // because it must run in master.
       SqlCommand = " if not exists(SELECT TOP 1 1 FROM master.sys.server_principals Where name='sanuser') \r\n" +
                    "		BEGIN\r\n" +
                    "		CREATE LOGIN sanuser WITH PASSWORD = '<SERVICE_LOGIN_PASSWORD>';\r\n" +
                    "		END\r\n" +
                    " if not exists(SELECT TOP 1 1 FROM sys.database_principals Where name='sanuser') \r\n" +
                    "		BEGIN\r\n" +
                    "		CREATE user sanuser;\r\n" +
                    "		EXEC sp_addrolemember 'db_datareader', 'sanuser';\r\n" +
                    "		EXEC sp_addrolemember 'db_datawriter', 'sanuser';\r\n" +
                    "		GRANT EXECUTE TO sanuser;\r\n" +
                    "		END\r\n" +
                    "		USE MASTER\r\n" +
                    "		GRANT VIEW SERVER STATE TO sanuser\r\n";
        functionClassObj.ExecuteCommand(SqlCommand);

    }
    public void CreateCertificate()
    {
        SqlConnectionStringBuilder conectionStringBuilder;
        string DatabaseName = "";
        string PhysicalPath = "";
        conectionStringBuilder = new SqlConnectionStringBuilder(functionClassObj.GetConnectionString());
        // InitialCatalog names the database that gets encrypted. It is also the prefix for the
        // certificate and backup file names.
        DatabaseName = conectionStringBuilder.InitialCatalog;
        // The query matches every file of the database. Only the single string that
        // ExecuteScalarString returns is used to choose the backup folder.
        PhysicalPath = functionClassObj.ExecuteScalarString("SELECT Physical_Name AS Location FROM sys.master_files mf INNER JOIN\r\n" +
                                                                "		sys.databases db ON db.database_id = mf.database_id where db.name = '" + QuoteLiteral(DatabaseName) + "'");
        // Keeps the folder and drops the file name, so "D:\Data\Shop.mdf" becomes "D:\Data". A
        // path with no backslash makes LastIndexOf return -1, and Substring then throws
        // ArgumentOutOfRangeException.
        PhysicalPath = PhysicalPath.Substring(0, PhysicalPath.LastIndexOf("\\"));
        // The certificate check wraps the whole batch, so a second run does nothing. TDE requires
        // the certificate to live in master, while the encryption key is created inside the target
        // database. For database "Shop", the backups are "D:\Data\Shop_ELVARO_CertForTDE.cer" and
        // "D:\Data\ShopELVAROCertPrivateKey.key".
        SqlCommand = "USE master;\r\n"
                + "        if not exists(select TOP 1 1 from sys.certificates where name='" + QuoteLiteral(DatabaseName) + "_ELVARO_CertForTDE')\r\n"
                + "            BEGIN\r\n"
                + "            if not exists(select top 1 1 from Sys.symmetric_keys where name like '%database%')\r\n"
                + "            begin\r\n"
                + "                CREATE MASTER KEY ENCRYPTION BY PASSWORD = '<MASTER_KEY_PASSWORD>';\r\n"
                + "            end           \r\n"
                + "                CREATE CERTIFICATE " + QuoteName(DatabaseName + "_ELVARO_CertForTDE") + " WITH SUBJECT='" + QuoteLiteral(DatabaseName) + "_ELVARO_CertForTDE';\r\n"
                + "\r\n"
                + "            USE " + QuoteName(DatabaseName) + ";\r\n"
                + "                CREATE DATABASE ENCRYPTION KEY\r\n"
                + "                WITH ALGORITHM = AES_256\r\n"
                + "                ENCRYPTION BY SERVER CERTIFICATE " + QuoteName(DatabaseName + "_ELVARO_CertForTDE") + ";\r\n"
                + "                ALTER DATABASE " + QuoteName(DatabaseName) + "  SET ENCRYPTION ON;\r\n"
                + "            USE master;\r\n"
                + "                BACKUP CERTIFICATE " + QuoteName(DatabaseName + "_ELVARO_CertForTDE") + "\r\n"
                + "                TO FILE ='" + QuoteLiteral(PhysicalPath) + "\\" + QuoteLiteral(DatabaseName) + "_ELVARO_CertForTDE.cer'\r\n"
                + "                WITH PRIVATE KEY\r\n"
                + "                (\r\n"
                + "                FILE = '" + QuoteLiteral(PhysicalPath) + "\\" + QuoteLiteral(DatabaseName) + "ELVAROCertPrivateKey.key',\r\n"
                + "                ENCRYPTION BY PASSWORD = '<CERTIFICATE_BACKUP_PASSWORD>'\r\n"
                + "                );\r\n"
                + "            END";
        functionClassObj.ExecuteCommand(SqlCommand);

    }
    public void ExecuteCommonTableEncryption()
    {
        // Only the procedure name is sent as the command text. Its behaviour depends on how
        // ExecuteCommand runs it.
        functionClassObj.ExecuteCommand("usp_update_masking_on_column");
    }
    public void DisableWindowAuthOnSql()
    {
        // A result of zero or less is treated as meaning the trigger does not exist, so the
        // trigger is created only once.
        if (functionClassObj.ExecuteScalar("select 1 from sys.server_triggers where name='login_authentication'") <= 0)
        {
            // The trigger refuses a logon when the login's prefix before the backslash equals the
            // server's prefix. T-SQL substring from position 0 returns one character fewer than
            // its length, so substring('SRV01\bob',0,6) gives 'SRV01'. That login is rolled back
            // on server "SRV01\SQLEXPRESS".
            SqlCommand = "\r\n" +
                " CREATE TRIGGER [login_authentication]\r\n" +
                " ON ALL SERVER WITH EXECUTE AS 'sa'\r\n" +
             "	FOR LOGON\r\n" +
            "	AS\r\n" +
            "	BEGIN\r\n" +
                    "	DECLARE @LoginName sysname,@ServerName sysname;\r\n" +
                    "	SET @LoginName = ORIGINAL_LOGIN();\r\n" +
                    "	SET @ServerName=@@SERVERNAME;\r\n" +
                    "	 if iif(charindex('\\',@LoginName)!=0,substring(@LoginName,0,charindex('\\',@LoginName)),@LoginName)=iif(charindex('\\',@ServerName)!=0,substring(@ServerName,0,charindex('\\',@ServerName)),@ServerName)\r\n" +
            "		begin\r\n" +
            "			ROLLBACK;\r\n" +
            "		end\r\n" +
            "	END";

            functionClassObj.ExecuteCommand(SqlCommand);
            // Enables the trigger explicitly after creating it.
            functionClassObj.ExecuteCommand("ENABLE TRIGGER [login_authentication] ON ALL SERVER");
        }
    }
    /// <summary>
    /// Makes an identifier for bracket quoting. Any "]" is doubled, so "a]b" becomes "[a]]b]", and
    /// null becomes "[]".
    /// </summary>
    private static string QuoteName(string name)
    {
        return "[" + (name ?? "").Replace("]", "]]") + "]";
    }
    /// <summary>
    /// Doubles single quotes so a value can sit inside a '...' literal. For example, "O'Hara"
    /// becomes "O''Hara", and null becomes an empty string.
    /// </summary>
    private static string QuoteLiteral(string value)
    {
        return (value ?? "").Replace("'", "''");
    }
}
