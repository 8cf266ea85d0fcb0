/*
 * Resolves a SQL Server connection string and lazily builds one SqlConnection from it. The string
 * comes from a registry value named after the DBConnectionType, from the connectionString app
 * setting inside a web request, or directly from the caller. Nothing here opens the connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;

namespace GalmeLix
{
	public enum DBConnectionType
	{
		Unknown,
		Testing,
		Development,
		Production,
		PostClose
	};
	
	public class DBConnection
	{
		private DBConnectionType _connType = DBConnectionType.Unknown;
		private string _connString = null;
		private SqlConnection _connection = null;

		#region Public Properties

		public DBConnectionType ConnType
		{
			get { return _connType; }
			// Setting the type reads the registry immediately. A missing key or an empty value
			// throws ArgumentException, but by then _connType already holds the new type.
			set
			{
				_connType = value;

				RegistryKey key = Registry.LocalMachine;
				RegistryKey connectionKey = key.OpenSubKey(@"Software\Zenvoria\Connection Strings");
				if(connectionKey == null)
					throw new ArgumentException("Cannot find Connection Strings Registry Key");

				_connString = connectionKey.GetValue(_connType.ToString()) as string;
				connectionKey.Close();
				if(_connString == null || _connString == "")
					throw new ArgumentException("Invalid or Missing Connection String:" + _connType);
			}
		}

		public string ConnString
		{
			get { return _connString; }
		}
		
		public SqlConnection Connection
		{
			get 
			{
				// Built once from the string current at first access; changing ConnType afterwards
				// does not affect an existing connection.
				if(_connection == null)
					_connection = new SqlConnection(_connString);
				return _connection;
			}
		}

		#endregion

		#region Constructors
		public DBConnection()
		{
			// Use current http connection
			if(System.Web.HttpContext.Current == null)
			{
				ConnType = DBConnectionType.Production;
			}
			else
			{				
				_connString = System.Configuration.ConfigurationSettings.AppSettings["connectionString"];
			}
		}


		public DBConnection(DBConnectionType RequestedType)
		{
			ConnType = RequestedType;
		}

		public DBConnection(string[] Args)
		{
			// default to prod connection
			ConnType = DBConnectionType.Production;

			// Later flags win: if both -dev and -test appear, the last one in Args decides, and
			// unknown arguments are ignored.
			foreach(string Arg in Args)
			{
				if(Arg == "-dev")
				{
					ConnType = DBConnectionType.Development;
				}
				else if(Arg == "-test")
				{
					ConnType = DBConnectionType.Testing;
				}
			}
		}

		public DBConnection(DBConnectionType RequestedType, string ConnectionString)
		{
			// the given string is used, so the registry is not read
			_connType = RequestedType;
			_connString = ConnectionString;
		}

		#endregion
	}
}
