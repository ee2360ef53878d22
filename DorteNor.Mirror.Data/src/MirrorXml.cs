using System.Xml;
using System.IO;

namespace DorteNor.Mirror.Data
{
	/// <summary>
	/// XmlをLoad, Saveするクラス。
	/// LoadとSaveの本体がある。
	/// </summary>
	public class MirrorXml
	{
        /// <summary>
        /// 指定したファイルからロードして、データを返します。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        public static MirrorData LoadData(string fileName)
        {
            FileInfo fi = new FileInfo(fileName);
            // An empty file yields a fresh default MirrorData instead of being parsed. A missing
            // file makes Length throw.
            if (0 < fi.Length)
            {
                XmlDocument rootDoc = Data.rootDoc;
                // With a null resolver, external DTDs and entities are not fetched while loading.
                rootDoc.XmlResolver = null;
                // Loads into the document shared by every Data object, replacing whatever it held.
                rootDoc.Load(fileName);
                XmlNode node = rootDoc[Constants.MirrorData];

                return new MirrorData(node);
            }
            else
            {
                return new MirrorData();
            }
        }

        /// <summary>
        /// 指定したファイルにMirrorデータを保存します。
        /// </summary>
        /// <param name="fileName">保存するファイル名</param>
        /// <param name="mirrorData">保存するデータ</param>
        public static void SaveData(string fileName, MirrorData mirrorData)
        {
            XmlDocument rootDoc = Data.rootDoc;
            // The document holds one root element, so whatever it held before, such as the data
            // last loaded or saved, is removed first.
            rootDoc.RemoveAll();
            rootDoc.AppendChild(mirrorData.GetXml());
            rootDoc.Save(fileName);
            // Resets the flag after a save, using the same value a freshly built object starts
            // with.
            mirrorData.isNew = true;
        }
	}
}
