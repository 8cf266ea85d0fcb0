/*
 * Saves an object graph to a binary file and loads it back. By default the file sits under the
 * user's application data folder, in a subfolder named for the entry assembly's company, and is
 * named for its product. Types marked with SavePropertiesAttribute are written field by field by a
 * surrogate, which on load restores only fields that still exist with a compatible type. On load,
 * ZenvoriaBinder resolves types by assembly simple name. LoadObject returns null when the file is
 * missing, an I/O error occurs or deserialization fails.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Reflection;

namespace GalmeLix.SaveSettings
{
	public class ZenvoriaBinder : SerializationBinder
	{
		public ZenvoriaBinder()
		{}
		public override Type BindToType (string assemblyName, string typeName)
		{
			// The text before the first comma of the display name is the simple name, so "MyApp,
			// Culture=neutral" loads "MyApp" and the version is ignored.
			string s = assemblyName.Substring(0, assemblyName.IndexOf(","));		
			Assembly endAssem = Assembly.Load(s);
			return endAssem.GetType(typeName);
		}
	}
}

namespace GalmeLix
{
	/// <summary>
	/// Custom attribute for Utility.SaveSettings save tagging
	/// </summary>
	public class SavePropertiesAttribute:Attribute
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public SavePropertiesAttribute()
		{}
	}

	/// <summary>
	/// Serialization surrogate that saves items with SavePropertiesAttribute attribute.
	/// </summary>
	public class ZenvoriaSerializationSurrogate : ISerializationSurrogate
	{
		public ZenvoriaSerializationSurrogate()
		{}

		#region ISerializationSurrogate Members

		/// <summary>
		/// This function handles object enumeration. It is called by the framework.
		/// </summary>
		public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
		{
			// Public and non-public instance fields of the runtime type are saved by name,
			// skipping NonSerialized ones. Private fields declared in base classes are not
			// returned here, so they are not saved.
			FieldInfo[] fields =obj.GetType().GetFields(BindingFlags.Public |BindingFlags.Instance|BindingFlags.NonPublic	);
			
			foreach(FieldInfo fi in fields)
				if(!fi.IsNotSerialized)
					info.AddValue(fi.Name, fi.GetValue(obj));
		}

		/// <summary>
		/// This function handles re-hydration of serialized objects. It is called by the framework.
		/// </summary>
		public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
		{
			if (info != null)
			{
				SerializationInfoEnumerator e = info.GetEnumerator();
				while(e.MoveNext())
				{
					SerializationEntry se = e.Current;
					FieldInfo fi = obj.GetType().GetField(se.Name, BindingFlags.Public |BindingFlags.Instance|BindingFlags.NonPublic	);
					// A value is restored only if a field of that name still exists, is not
					// NonSerialized, the value is non-null and its type is assignable. Anything
					// else is skipped and left unset.
					if (fi != null && !fi.IsNotSerialized && se.Value != null && fi.FieldType.IsAssignableFrom(se.ObjectType))
						fi.SetValue(obj, se.Value);
				}
			}
			// The same instance is returned with its fields filled in place.
			return obj;
		}

		#endregion
	}

	/// <summary>
	/// Surrogate selector that selects Surrogate class instances that handle [Utility.SaveSettings()] tagged classes
	/// </summary>
	public class ZenvoriaSurrogateSelector : ISurrogateSelector
	{
		#region ISurrogateSelector Members

		public void ChainSelector(ISurrogateSelector selector)
		{
			// not implemented (not used)
		}

		public ISurrogateSelector GetNextSelector()
		{
			// With no next selector, unmarked types fall back to the formatter's normal
			// serialization.
			return null;
		}

		/// <summary>
		/// Called by formatter framework to locate custom surrogates
		/// </summary>
		public ISerializationSurrogate GetSurrogate(Type t, StreamingContext context, out ISurrogateSelector selector)
		{
			// Inherit is true, so subclasses of a marked class also go through the surrogate.
			object[] attrs = t.GetCustomAttributes(typeof (SavePropertiesAttribute), true);
			if(attrs.Length > 0)
			{
				selector = this;
				return new ZenvoriaSerializationSurrogate();	
			}
			selector = null;
			return null; // default;
		}

		#endregion
	}

	/// <summary>
	/// Main entry class for Utility.SaveSettings. Is a static utility class that provides 
	/// save/restore functionality
	/// </summary>
	public sealed class SaveProperties
	{
		#region Default Constructor
		private SaveProperties(){}
		#endregion

		#region Properties and Static Member Variables
		private static string _defaultPath = null;
		/// <summary>
		/// Gets or sets the default path for the options file. Defaults to the application data folder + company name
		/// </summary>
		public static string DefaultPath
		{
			get 
			{
				// Computed on first read and cached. An empty or missing company name falls back
				// to a fixed folder name.
				if(_defaultPath == null)
				{
					string appDataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
					Assembly tempAssembly = Assembly.GetEntryAssembly();
					if(tempAssembly == null)
						tempAssembly = Assembly.GetCallingAssembly();

					object[] atts = tempAssembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true);
					string appCompName = "";
					if(atts.Length >0)
						appCompName = ((AssemblyCompanyAttribute)atts[0]).Company;
					if(appCompName == "")
						appCompName = "Zenvoria";
					_defaultPath = Path.Combine(appDataPath, appCompName);
				}
				return _defaultPath;
			}
			
			set { _defaultPath = value; }
		}

		private static string _defaultFileName = null;
		/// <summary>
		/// Gets or sets the default file name for the options file. Defaults to ApplicationProductName + .options
		/// </summary>
		public static string DefaultFileName
		{
			get 
			{ 
				// Computed on first read and cached, for example product "Editor" gives
				// "Editor.options". An empty or missing product falls back to a fixed name.
				if(_defaultFileName == null)
				{
					Assembly tempAssembly = Assembly.GetEntryAssembly();
					if(tempAssembly == null)
						tempAssembly = Assembly.GetCallingAssembly();
					object[] atts = tempAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), true);
					string appProductName;
					if(atts.Length >0)
						appProductName = ((AssemblyProductAttribute)atts[0]).Product;
					else
						appProductName = "PowerPrint";

					if(appProductName == "")
						appProductName = "PowerPrint";
					_defaultFileName = String.Format("{0}.options",appProductName);
				}
				return _defaultFileName;
			}

			set{_defaultFileName = value;}
		}

		private static string _defaultFullFileName = null;

		public static string DefaultFullFileName
		{
			get
			{
				// Cached on first read, so later changes to DefaultPath or DefaultFileName do not
				// affect it. SaveObject and LoadObject combine those two themselves rather than
				// using this value.
				if(_defaultFullFileName == null)
					_defaultFullFileName = Path.Combine(DefaultPath, DefaultFileName);
				return _defaultFullFileName;
			}
			set{_defaultFullFileName = value;}
		}
		#endregion

		#region Save Methods
		public static void SaveObject(object objToSave)
		{
			SaveObject(objToSave, DefaultPath, DefaultFileName);
		}
		public static void SaveObject(object objToSave, string fileName)
		{
			SaveObject(objToSave, DefaultPath, fileName);
		}

		public static void SaveObject(object objToSave, string fullPath, string fileName)
		{
			string fullFileName = Path.Combine(fullPath, fileName);
			FileInfo tempFileInfo = new System.IO.FileInfo(fullFileName);

			// create the directories as needed
			Directory.CreateDirectory(tempFileInfo.Directory.FullName);

			// create or overwrite the file for writing
			FileStream fs =  new System.IO.FileStream(tempFileInfo.FullName, FileMode.Create);
			BinaryFormatter bf = new BinaryFormatter();
			// Marked types go through the field-by-field surrogate; other types must be
			// serializable in the usual way.
			bf.SurrogateSelector = new GalmeLix.ZenvoriaSurrogateSelector();
			try
			{
				bf.Serialize(fs, objToSave);
			}
			finally
			{
				// The file is released even when Serialize throws.
				fs.Close();
			}
		}
		#endregion

		#region Load Methods
		/// <summary>
		/// Loads an object from the default file name and default path
		/// </summary>
		public static object LoadObject()
		{
			return LoadObject(DefaultPath, DefaultFileName);
		}

		/// <summary>
		/// Loads an object from a filename and default path
		/// </summary>
		public static object LoadObject(string FileName)
		{
			return LoadObject(DefaultPath, FileName);
		}

		/// <summary>
		/// The worker method that loads a given filename and path
		/// </summary>
		public static object LoadObject(string filePath, string fileName)
		{
			string fullFileName = Path.Combine(filePath, fileName);
			try
			{
				// A missing file returns null silently; other I/O and serialization errors are
				// traced and also return null.
				FileStream fs =  new System.IO.FileStream(fullFileName, FileMode.Open);
				BinaryFormatter bf = new BinaryFormatter();
				bf.SurrogateSelector = new GalmeLix.ZenvoriaSurrogateSelector();
				// Because the binder drops the version, files saved by a different assembly
				// version can still load.
				bf.Binder = new GalmeLix.SaveSettings.ZenvoriaBinder();
				object returnVal = null;
				try
				{
					returnVal = bf.Deserialize(fs);
				}
				catch(Exception ex){System.Diagnostics.Trace.WriteLine("Deserialization exception:" + ex.ToString());}
				fs.Close();
				return returnVal;
			}
			catch(SerializationException sEx){System.Diagnostics.Trace.WriteLine(sEx.ToString());}
		    catch( System.IO.FileNotFoundException ){}
			catch( System.IO.IOException IOEx ){System.Diagnostics.Trace.WriteLine("IO Exception:" + IOEx);}

			return null;
		}
		#endregion
	}
}
