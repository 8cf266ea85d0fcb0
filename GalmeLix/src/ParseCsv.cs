using System;
using System.IO;
using System.Data;
using System.Data.OleDb;

namespace GalmeLix
{
	/// <summary>
	/// Summary description for ParseCsv.
	/// </summary>
	public class ParseCsv
	{
		private ParseCsv()
		{
		}
		#region static methods
		/// <summary>
		/// Reads a delimited text file into rows of strings through the Jet text driver; the driver
		/// needs a .csv extension and reads every file in a folder as a table, so the file is first
		/// copied to a temporary .csv.
		/// </summary>
		public static string[][] Parse(string FileName)
		{
			FileInfo origFile, tempFile;
			origFile = new FileInfo(FileName);
			// GetTempFileName creates an empty .tmp file; its name is reused with the .csv
			// extension, and both files are deleted at the end.
			string tempFileName = Path.GetTempFileName();
			int i = tempFileName.LastIndexOf(".");
			tempFileName = tempFileName.Substring(0,i) + ".csv";
			tempFile = new FileInfo (tempFileName);
			if (tempFile.Exists) tempFile.Delete();
			//Copy orginal File to have .csv ext
			origFile.CopyTo(tempFile.FullName);
			tempFile.Refresh();
			//Remove Read only flag if present
			if ( (tempFile.Attributes & FileAttributes.ReadOnly) > 0) tempFile.Attributes -= FileAttributes.ReadOnly;
			//Create New Database Type Data Source
			string connString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"text;HDR=No;FMT=Delimited\";", tempFile.Directory.FullName);
			OleDbConnection conn = new OleDbConnection(connString);
			try
			{
				conn.Open();
				OleDbDataAdapter adapter = new OleDbDataAdapter(string.Format("SELECT * FROM {0}",tempFile.Name), conn);
				DataTable table = new DataTable();
				adapter.Fill(table);
				//convert to a multidimensional array
				string[][] values = new string[table.Rows.Count][];
				for(i=0;i<table.Rows.Count;i++)
				{
					DataRow row = table.Rows[i];
					values[i] = new string[table.Columns.Count];
					for(int j=0;j<table.Columns.Count;j++)
					{
						// DBNull cells become "" through ToString.
						values[i][j] = row[j].ToString();
					}
				}
				return values;
			}
			finally
			{
				//close nice
				conn.Close();
				//delete the csv file and the .tmp file whose name it took
				tempFile.Delete();
				File.Delete(Path.ChangeExtension(tempFile.FullName, ".tmp"));
			}
		}
		#endregion
	}
}
