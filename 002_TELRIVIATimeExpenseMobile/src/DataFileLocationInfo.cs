/*
 * Maps a DataFileLocation value to the data file's folder and full path, and reports whether that
 * file exists. The location is fixed at construction, and every property is computed again on each
 * read.
 */
using System.IO;
using TELRIVIA.TimeExpense.Mobile;

namespace TELRIVIA.TimeExpense.Mobile
{
	public class DataFileLocationInfo
	{
		private DataFileLocation _dataFileLocation;
		
		public DataFileLocationInfo( DataFileLocation dfl )
		{
			this._dataFileLocation = dfl;
		}
		
		public DataFileLocation Location
		{
			get { return _dataFileLocation; }
		}
		
		public string DataFolderPath
		{
			get
			{
				switch( this._dataFileLocation )
				{
					case DataFileLocation.ApplicationData :
						return Program.ApplicationDataFolderPath;
					case DataFileLocation.StorageCard :
						return Program.StorageCardPath;
					// Any value other than StorageCard, including an undefined number, resolves to
					// the application data folder.
					default :
						return Program.ApplicationDataFolderPath;
				}
			}
		}
		
		public string DataFilePath
		{
			get
			{
				return this.DataFolderPath + "\\" + Program.Settings.DataFileName;
			}
		}
		
		public bool FileExists
		{
			get
			{
				return File.Exists( this.DataFilePath );
			}
		}
	}
}
