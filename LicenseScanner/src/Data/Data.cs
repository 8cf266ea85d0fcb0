/*
 * Two plain data holders describe vehicle makes and models, and a model refers to its make only by
 * the integer MakeId, so joining the two is left to callers. Neither class validates or derives
 * anything. Constructors and setters store values as given, and the parameterless constructors
 * leave ids at zero and names null.
 */
using System.Data.SqlClient;
using System.Windows.Forms;


namespace LicenseScanner.Data
{
    public class VehicleMake
    {
        #region Member Variables

        private int _makeId;
        private string _name;

        #endregion

        #region Constructors

        public VehicleMake()
        {
        }

        public VehicleMake(int makeId, string name)
        {
            _makeId = makeId;
            _name = name;
        }

        #endregion

        #region Accessors

        public int MakeId
        {
            get { return _makeId; }
            set { _makeId = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        #endregion
    }

    public class VehicleModel
    {
        #region Member Variables

        private int _modelId;
        /// <summary>
        /// Matched against VehicleMake.MakeId by value only, and nothing here checks that such a
        /// make exists.
        /// </summary>
        private int _makeId;
        private string _name;
        /// <summary>
        /// Set separately from _name. Neither is computed from the other, so nothing keeps the two
        /// in step.
        /// </summary>
        private string _fullName;

        #endregion

        #region Constructors

        public VehicleModel()
        {
        }

        public VehicleModel(int modelId, int makeId, string name, string fullName)
        {
            _modelId = modelId;
            _makeId = makeId;
            _name = name;
            _fullName = fullName;
        }

        #endregion

        #region Accessors

        public int ModelId
        {
            get { return _modelId; }
            set { _modelId = value; }
        }
        public int MakeId
        {
            get { return _makeId; }
            set { _makeId = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string FullName
        {
            get { return _fullName; }
            set { _fullName = value; }
        }

        #endregion
    }
}
