/*
 * Reads dealer hierarchies through SQL functions that return the position and level of each
 * dealer, joined to the dealers table for the name and character id. Outside a web request it uses
 * the Testing connection; inside one it uses the configured connection.
 * GetParentsAndChildrenOfDealer merges both lookups into one table with parents first, and
 * renumbers the children so they continue after the parents.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace GalmeLix
{
	public class DealerTree
	{
		private DealerTree()
		{
		}

		/// <summary>
		/// Gets all child dealers for the given dealer.
		/// </summary>
		/// <returns>A list of all child dealers including level and position data which will be inserted at the first row.</returns>
		public static DataTable GetChildDealers()
		{
			// Passes -1 as the top-level id; which rows that returns is decided by the database
			// function.
			return GetChildDealers(-1);
		}

		/// <summary>
		/// Gets all child dealers for the given dealer.
		/// </summary>
		/// <param name="TopLevelDealerId">The top level dealer to get children for</param>
		/// <returns>A list of all child dealers including level and position data which will be inserted at the first row.</returns>
		public static DataTable GetChildDealers(int TopLevelDealerId)
		{
			DBConnection MyConnection;
			
			if (HttpContext.Current == null)
				MyConnection = new DBConnection(DBConnectionType.Testing);
			else
				MyConnection = new DBConnection();

			DataTable dtDealerTree = new DataTable("DealerTree");

			SqlDataAdapter daDealerTree = new SqlDataAdapter(@"
SELECT dt.position, dt.level, dt.dealerid, d.name, d.dealerid as CharDealerId
  FROM dbo.GetChildDealers(@dealerid) dt INNER JOIN dealers d ON d.truedealerid = dt.dealerid
ORDER BY Position", MyConnection.Connection);
			daDealerTree.SelectCommand.Parameters.Add("@DealerId", TopLevelDealerId);

			// Fill opens a closed connection itself and closes it again afterwards, so no explicit
			// Open is needed.
			daDealerTree.Fill(dtDealerTree);

			return dtDealerTree;
		}
		
		/// <summary>
		/// Gets all parent dealers for the given dealer.
		/// </summary>
		/// <returns>A list of all Parent dealers including level and position data which will be inserted at the first row.</returns>
		public static DataTable GetParentDealers(int DealerId)
		{

			DBConnection MyConnection ;
			
			if ( HttpContext.Current == null)
				MyConnection = new DBConnection(DBConnectionType.Testing);
			else
			{
				MyConnection = new DBConnection();
				// Writes only whether the connection string is present, never its value, to the
				// page trace.
				HttpContext.Current.Trace.Warn("Help: connection string " + (MyConnection.ConnString == null || MyConnection.ConnString == "" ? "missing" : "set"));
			}

			DataTable dtDealerTree = new DataTable("DealerTree");

			SqlDataAdapter daDealerTree = new SqlDataAdapter(@"
SELECT dt.position, dt.level, dt.dealerid, d.name, d.dealerid as CharDealerId
  FROM dbo.GetParentDealers(@dealerid) dt INNER JOIN dealers d ON d.truedealerid = dt.dealerid
ORDER BY Position", MyConnection.Connection);
			daDealerTree.SelectCommand.Parameters.Add("@DealerId", DealerId);

			daDealerTree.Fill(dtDealerTree);

			return dtDealerTree;
		}

		/// <summary>
		/// Gets a list of all parents and children of the specified dealer
		/// </summary>
		public static DataTable GetParentsAndChildrenOfDealer(int DealerId)
		{
			// Get Children and remove first row (GetChildren includes first row, but GetParent doesn't, and the full dealer list is needed)
			DataTable dtChildren = GetChildDealers(DealerId);
			DataTable dtParents = GetParentDealers(DealerId);

			if(dtChildren.Rows.Count > 0)
			{
				dtChildren.Rows[0].Delete();
				dtChildren.AcceptChanges();
			}
			
			// Get Max Level for Parents (lowest position)
			int MaxParentLevel = -1;
			// Finds the deepest parent level; it stays -1 when there are no parent rows.
			for(int i = 0; i < dtParents.Rows.Count; i++)
			{
				int CurrLevel = Convert.ToInt32(dtParents.Rows[i]["level"]);
				if(CurrLevel > MaxParentLevel)
					MaxParentLevel = CurrLevel;
			}
			
			for(int i = 0; i < dtChildren.Rows.Count; i++)
			{
				DataRow dr = dtChildren.Rows[i];
				// Example: with 3 parent rows and a deepest parent level of 2, a child at position
				// 2 and level 2 becomes position 1+3=4 and level 1+2=3.
				int newPosition = Convert.ToInt32(dr["position"]) - 1;
				dr["position"] = newPosition + dtParents.Rows.Count;
				
				int newLevel = Convert.ToInt32(dr["level"]) - 1;
				dr["level"] = newLevel + MaxParentLevel;
			}
				
			// Both tables are named DealerTree and have the same columns, so merging puts all rows
			// into one table, with the parents first and then the children.
			DataSet ds = new DataSet();
			ds.Merge(dtParents);
			ds.Merge(dtChildren);
			
			return ds.Tables[0];
		}
	}
}
