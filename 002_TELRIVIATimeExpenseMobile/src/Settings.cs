/*
 * Holds the app's settings in one shared instance, created when the type is first used, which
 * loads itself from a three-line text file in the application data folder. The lines are read in
 * order: data file location as an integer, purge threshold, and the confirm-deletes flag. Save
 * writes them back in the same order. Setters change only memory until Save is called.
 */
using System;
using System.IO;
using TELRIVIA.TimeExpense.Mobile;

namespace TELRIVIA.TimeExpense.Mobile
{
	internal class Settings
	{
		protected static Settings _settingsInstance = new Settings();
		private DataFileLocation _dataFileLocation;
		private string _sSettingsFilePath;
		private int _iPurgeThreshold = 90;
		private bool _bConfirmDeletes = true;
		/// <summary>
		/// Begins with a backslash, so it is appended to the folder path with no separator added.
		/// </summary>
		private const string _sSettingsFileName = "\\TelriviaTimeExpenseSettings.config";

		protected Settings()
		{
			this._sSettingsFilePath = Program.ApplicationDataFolderPath + _sSettingsFileName;
			// Loaded here, so stored values replace the defaults (threshold 90, confirm deletes
			// on, the enum's zero location) before any property is read.
			this.Load();
		}
		
		// Properties
		public DataFileLocation DataFileLocation
		{
			get { return _dataFileLocation; }
			set { this._dataFileLocation = value; }
		}
		
		public string DataFileDirectoryPath
		{
			get
			{
				// Any stored location other than StorageCard, even an undefined number, uses the
				// application data folder.
				if( this._dataFileLocation == DataFileLocation.StorageCard )
				{
					return Program.StorageCardPath;
				}
				return Program.ApplicationDataFolderPath;
			}
		}
		
		public string DataFileName
		{
			get
			{
				return "TelriviaTimeExpenseData.xml";
			}
		}
		
		public string DataFilePath
		{
			get
			{
				return this.DataFileDirectoryPath + "\\" + this.DataFileName;
			}
		}
		
		public int PurgeThreshold
		{
			get { return _iPurgeThreshold; }
			set { this._iPurgeThreshold = value; }
		}
		
		public bool ConfirmDeletes
		{
			get { return _bConfirmDeletes; }
			set { this._bConfirmDeletes = value; }
		}
		
		public string DateFormat
		{
			get { return "MM/dd/yy"; }
		}

		public static Settings GetInstance()
		{
			if( _settingsInstance == null )
			{
				_settingsInstance = new Settings();
			}

			return _settingsInstance;
		}

		private void Load()
		{
			System.IO.FileInfo fi = new System.IO.FileInfo( this._sSettingsFilePath );
			// A missing or empty file leaves every default in place.
			if( fi.Exists && fi.Length > 0 )
			{
				StreamReader settingsFile = null;
				try
				{
					settingsFile = File.OpenText( this._sSettingsFilePath );
					// If the file has fewer lines, ReadLine returns null here or below, which
					// throws. The catch keeps values already read and defaults for the rest.
					string sValue = settingsFile.ReadLine();
					if( sValue.Trim().Length > 0 && StringManipulation.IsNumeric( sValue ) )
					{
						this._dataFileLocation = (DataFileLocation)int.Parse( sValue );
					}
					
					string sPurgeThreshold = settingsFile.ReadLine();
					if( StringManipulation.IsNumeric( sPurgeThreshold ) )
					{
						this._iPurgeThreshold = int.Parse( sPurgeThreshold );
					}
					
					string sConfirmDeletes = settingsFile.ReadLine();
					// Save writes the flag as True or False, which the lower-cased compare reads
					// back. "0" also means false, and any other text means true.
					if( sConfirmDeletes == "0" || sConfirmDeletes.ToLower() == "false" )
					{
						this._bConfirmDeletes = false;
					}
					else
					{
						this._bConfirmDeletes = true;
					}
				}
				catch( Exception )
				{
					Program.DisplayErrorDialog( "Some settings could not be loaded. Default settings will be used" );
				}
				finally
				{
					if( settingsFile != null ) settingsFile.Close();
				}
			}
		}
		
		public bool Save()
		{
			StreamWriter sw = null;
			try
			{
				sw = File.CreateText( this._sSettingsFilePath );
				// CreateText replaces any existing file, and the write order must match Load.
				sw.WriteLine( (int)this._dataFileLocation );
				sw.WriteLine( this._iPurgeThreshold );
				sw.WriteLine( this._bConfirmDeletes );
				return true;
			}
			catch( Exception ex )
			{
				Program.DisplayErrorDialog( "Error saving settings: " + ex.Message );
				return false;
			}
			finally
			{
				if( sw != null ) sw.Close();
			}
		}

	}
}
