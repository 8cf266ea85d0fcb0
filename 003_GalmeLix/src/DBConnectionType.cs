namespace GalmeLix {
	/// <summary>
	/// Specifies the types of connections we have to the DB.  This is used
	/// so that the DBConnection class can use the specified connection 
	/// string.  Currently there are connection strings for the production
	/// database, the testing server database, and the development database.
	/// New connection strings can be added here as needed.
	/// </summary>
	public enum DBConnectionType {
		/// <summary>
		/// 0 is the default of an unset field, so it means no connection type was chosen.
		/// </summary>
		Unknown = 0,
		Production,
		Testing,
		Development
	}
}
