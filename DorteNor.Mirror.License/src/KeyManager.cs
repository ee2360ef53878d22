/*
 * Validates a license key against the expected constant, unlocks MethodWrapper when it matches,
 * and stores the key in a file named licensekey inside the given directory. SetKey checks first
 * and writes only on a match. GetKey reads the stored key back, or returns an empty string when
 * the file is absent. A matching call to CheckLicenseKey is what lets MethodWrapper.Execute run
 * methods.
 */
using System;
using System.IO;

namespace DorteNor.Mirror.License
{
    public class KeyManager
    {
        public static bool SetKey(string key, string licenseFilePath)
        {
            try
            {
                bool isLegal = CheckLicenseKey(key);
                if (isLegal)
                {
                    // Runs only after a match, so the file holds the expected constant rather than
                    // the raw input.
                    MakeLicenseFile(licenseFilePath);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static bool CheckLicenseKey(string key)
        {
            // The comparison is ordinal and case-sensitive, and a null key gives false without
            // throwing.
            if (Constants.LicenseKey.Equals(key))
            {
                // Switches MethodWrapper to run methods for the rest of the process, and nothing
                // here switches it back.
                MethodWrapper.Legalize();
                return true;
            }
            else
            {
                return false;
            }
        }

        private static void MakeLicenseFile(string licenseFilePath)
        {
            // FileMode.Create overwrites any existing licensekey file, and the directory must
            // already exist.
            FileStream fs = new FileStream(licenseFilePath + Path.DirectorySeparatorChar + "licensekey", FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);
            sw.Write(Constants.LicenseKey);
            sw.Close();
        }

        public static string GetKey(string licenseFilePath)
        {
            string path = licenseFilePath + Path.DirectorySeparatorChar + "licensekey";
            if (File.Exists(path))
            {
                using (FileStream fs = new FileStream(path, FileMode.Open))
                using (StreamReader sr = new StreamReader(fs))
                {
                    // Only the first line is returned, and an empty file yields null.
                    return sr.ReadLine();
                }
            }
            else
            {
                return "";
            }
        }
    }
}
