/*
 * Element and attribute names of the mirror settings XML; the Data classes use them both to build
 * new nodes and to find children and attributes in a loaded file, so changing a value changes
 * which saved files load.
 */
namespace DorteNor.Mirror.Data
{
	/// <summary>
	/// XMLの定数
	/// </summary>
	class Constants
	{
		internal const string MirrorData = "MirrorData";
		internal const string Configs = "Configs";
		internal const string Config = "Config";
		internal const string ConfigName = "ConfigName";
		internal const string Target = "Target";
		internal const string FromFolder = "FromFoler";
		internal const string ToFolder = "ToFolder";
		internal const string ExcludedFolders = "ExcludedFolders";
		/// <summary>
		/// ExcludedFolder names both the root folder element under Target and each nested folder
		/// inside ExcludedFolders.
		/// </summary>
		internal const string ExcludedFolder = "ExcludedFolder";
		internal const string FolderName = "FolderName";
		/// <summary>
		/// Checked is an attribute shared by folder and file elements.
		/// </summary>
		internal const string Checked = "Checked";
		internal const string ExcludedFiles = "ExcludedFiles";
		internal const string ExcludedFile = "ExcludedFile";
		internal const string ExcludedExtensions = "ExcludedExtensions";
		internal const string ExcludedExtension = "ExcludedExtension";
		internal const string FileName = "FileName";
		internal const string Option = "Option";
		internal const string EndConfirmation = "EndConfirmation";
		internal const string DoConfirmation = "DoConfirmation";
		internal const string ConfirmationCase = "ConfirmationCase";
		internal const string ConfirmationContent = "ConfiramtionContent";
		internal const string Schedule = "Schedule";
		internal const string Interval = "Interval";
		internal const string LastDate = "LastDate";
		internal const string NextDate = "NextDate";
    }
}
