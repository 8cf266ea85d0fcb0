/*
 * Reads and writes per-dealer and per-employee option values through a scalar SQL function and a
 * stored procedure. Every public method goes through GetOption or SetOption, which take a fresh
 * connection from DBConnection's default constructor, run one command and close the connection in
 * a finally block. Values are stored as strings, and the bool and int helpers convert on the way
 * in and out.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GalmeLix
{
	/// <summary>
	/// Utility class used for managing Dealer Options
	/// </summary>
	public class Options
	{
		private static string GetOption(OptionDefinitions OptionKey, int DealerId, int LocationId, int EmployeeId)
		{
			DBConnection MyConnection = new DBConnection();
			SqlConnection MyConn = MyConnection.Connection;
			SqlCommand MyCommand = new SqlCommand("SELECT dbo.Options_GetDealerOption(@dealerid, @OptionKey, @LocationID, @EmployeeId)", MyConn);

			MyCommand.Parameters.Add("@OptionKey", OptionKey);
			MyCommand.Parameters.Add("@dealerid", DealerId);
			// -1 means not given and is sent as NULL, leaving the scope choice to the database
			// function; the public readers never pass a location.
			MyCommand.Parameters.Add("@LocationId", LocationId == -1 ? System.DBNull.Value : (object)LocationId);
			MyCommand.Parameters.Add("@EmployeeID", EmployeeId == -1 ? System.DBNull.Value : (object)EmployeeId);

			MyConn.Open();
			string Value;
			try
			{
				// The as cast gives null for a NULL result or any non-string result, and the typed
				// readers below treat null as unset.
				Value = MyCommand.ExecuteScalar() as string;
			}
			finally
			{
				MyConn.Close();
			}

			return Value;

		}

		public static bool GetDealerOptionAsBool(OptionDefinitions OptionKey, int DealerId)
		{
			string Value = GetDealerOption(OptionKey, DealerId);

			// Only "1" is true; null and "0" are false. Any other value, such as "true" or "2",
			// throws ArgumentException with the raw value passed as the exception's parameter
			// name.
			if(Value == null || Value == "0")
				return false;
			else if(Value == "1")
				return true;
			else
				throw new ArgumentException(String.Format("Option {0} is not a boolean", OptionKey), Value);

		}

		public static int GetDealerOptionAsInt(OptionDefinitions OptionKey, int DealerId)
		{
			string Value = GetDealerOption(OptionKey, DealerId);

			try
			{
				// Convert.ToInt32 returns 0 for null, so an unset option reads as 0, while text
				// such as "abc" becomes an ArgumentException.
				return Convert.ToInt32(Value);
			}
			catch(Exception)
			{
				throw new ArgumentException(String.Format("Option {0} is not an int", OptionKey), Value);
			}
		}


		/// <summary>
		/// Gets an Option string from the Dealer Options section of the database
		/// </summary>
		public static string GetDealerOption(OptionDefinitions OptionKey, int DealerId)
		{
			return GetOption(OptionKey, DealerId, -1, -1);
		}

		public static string GetEmployeeOption(OptionDefinitions OptionKey, int DealerId, int EmployeeId)
		{
			return GetOption(OptionKey, DealerId, -1, EmployeeId);
		}

		public static bool GetEmployeeOptionAsBool(OptionDefinitions OptionKey, int DealerId, int EmployeeId)
		{
			string Value = GetEmployeeOption(OptionKey, DealerId, EmployeeId);

			if(Value == null || Value == "0")
				return false;
			else if(Value == "1")
				return true;
			else
				throw new ArgumentException(String.Format("Option {0} is not a boolean", OptionKey), Value);
		}

		private static void SetOption(OptionDefinitions OptionKey, int DealerId, int LocationId, int EmployeeId, string Value)
		{
			DBConnection MyConnection = new DBConnection();
			SqlConnection MyConn = MyConnection.Connection;
			MyConn.Open();

			SqlCommand MyCommand = new SqlCommand("Options_SetDealerOption", MyConn);
			MyCommand.CommandType = CommandType.StoredProcedure;
			
			// set params
			MyCommand.Parameters.Add("@OptionKey", OptionKey);
			MyCommand.Parameters.Add("@OptionValue", Value);
			MyCommand.Parameters.Add("@DealerID", DealerId);
			// Same -1-to-NULL rule as in GetOption, so dealer-wide values are written with both
			// scope parameters NULL.
			MyCommand.Parameters.Add("@EmployeeId", EmployeeId == -1 ? System.DBNull.Value : (object)EmployeeId);
			MyCommand.Parameters.Add("@LocationId",LocationId == -1 ? System.DBNull.Value : (object)LocationId);
			
			try
			{
				MyCommand.ExecuteNonQuery();
			}
			finally
			{
				MyConn.Close();
			}
		}

		public static void SetDealerOption(OptionDefinitions OptionKey, int DealerId, string Value)
		{
			SetOption(OptionKey, DealerId, -1, -1, Value);
		}

		public static void SetDealerOption(OptionDefinitions OptionKey, int DealerId, bool Value)
		{
			// Booleans are stored as "0" or "1", the only strings the AsBool readers accept.
			SetDealerOption(OptionKey, DealerId, Value == false ? "0" : "1");
		}

		public static void SetDealerOption(OptionDefinitions OptionKey, int DealerId, int Value)
		{
			// Stored in int.ToString form, which GetDealerOptionAsInt parses back.
			SetDealerOption(OptionKey, DealerId, Value.ToString());
		}

		public static void SetEmployeeOption(OptionDefinitions OptionKey, int DealerId, int EmployeeId, string Value)
		{
			SetOption(OptionKey, DealerId, -1, EmployeeId, Value);
		}

		public static void SetEmployeeOption(OptionDefinitions OptionKey, int DealerId, int EmployeeId, bool Value)
		{
			SetEmployeeOption(OptionKey, DealerId, EmployeeId, Value == false ? "0" : "1");
		}
	}
}
