/*
 * Loads a localized WPF resource dictionary and looks up display strings in it. The language code
 * comes from a value in the 32-bit view of HKLM. If that read fails, it comes from a table keyed
 * on the current culture's LCID. The code names a XAML file under Lang/, which
 * Application.LoadComponent loads, falling back to Lang/eng.xaml if that throws. Get_Lang_Resource
 * reads from the loaded dictionary, reloading it first if it is null, and never throws to its
 * caller.
 */
using System;
using System.Globalization;
using System.Windows;
using Microsoft.Win32;

namespace CalbeVex
{
    public class Lang
    {
        /// <summary>
        /// Set by Get_Lang_Resource_File; it is null only if LoadComponent returned something that
        /// is not a ResourceDictionary, which Get_Lang_Resource checks for.
        /// </summary>
        private ResourceDictionary Lang_Resource;
        /// <summary>
        /// True when the requested language path contains "ara"; it is set before loading, so it
        /// stays true even if loading that file fails and English is used instead.
        /// </summary>
        public Boolean Right_To_Left;

        public Lang()
        {
            Get_Lang_Resource_File();
        }

        public void Get_Lang_Resource_File()
        {
            Uri uri;
            String Pathsss = "Lang/";
            // For example, a stored value "ger" gives "Lang/ger", loaded as the relative URI
            // "Lang/ger.xaml".
            Pathsss = Pathsss + Get_lang_File_name_by_reg();

            uri = new Uri(Pathsss +".xaml", UriKind.Relative);
            try
            {
                // Substring test on the whole path, so any language code containing "ara" switches
                // layout to right-to-left.
                if(Pathsss.IndexOf("ara")!=-1)
                {   
                    Right_To_Left =true;       
                }
                else
                {
                     Right_To_Left = false;
                }
                Lang_Resource = Application.LoadComponent(uri) as ResourceDictionary;
            }
            catch (Exception)
            {
                // Any failure loading the requested file, such as a missing resource, lands here
                // and loads English; an exception here is not caught and reaches the constructor's
                // caller.
                uri = new Uri("Lang/eng.xaml", UriKind.Relative);
                Lang_Resource = Application.LoadComponent(uri) as ResourceDictionary;
               
            }

        }

        public string Get_Lang_Resource(string Key_name)
        {
      
            String Return_String="";
           
            try
            {
                // Retries the load when the earlier `as` cast produced null.
                if (Lang_Resource == null)
                {
                    Get_Lang_Resource_File();
                }
                // A missing key gives null from the indexer, so ToString throws and the catch
                // returns the key name itself, e.g. "Btn_Apply" is shown unchanged.
                Return_String = Lang_Resource[Key_name].ToString();
                // Resource text may hold the two-character sequences backslash-r and backslash-n;
                // these become real CR and LF, so "A\nB" renders on two lines.
                Return_String = Return_String.Replace(@"\r", "\r");
                Return_String = Return_String.Replace(@"\n", "\n");
            }
            catch (Exception)
            {
                Return_String = Key_name;
            } 
            return Return_String;
        }
        private string Get_lang_File_name_by_reg()
        {
            try
            {
                // Opens the 32-bit registry view explicitly, so a 64-bit process reads the same
                // location a 32-bit one would.
                RegistryKey Reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                Reg = Reg.OpenSubKey(@"SOFTWARE\NORRANO\AppCenter");

                // Returns "eng" when the subkey exists but has no "Lang" value; if the subkey is
                // absent, OpenSubKey yields null, GetValue throws, and the catch falls back to the
                // culture table.
                return (String)Reg.GetValue("Lang", "eng");
            }
            catch (Exception)
            {

                return Get_lang_File_name();
            }

        }
        private string Get_lang_File_name()
        {
            // Matches the current culture's LCID against fixed lists; any LCID not listed,
            // including all cultures not shown, gives "eng".
            switch (CultureInfo.CurrentCulture.LCID)
            {
                case 1028://Taiwan
                case 4100://Singapore
                case 31748:
                    return "cht";

                case 4:
                case 2052:
                    return "chs";

                case 7:
                case 1031://German
                case 2055://Switzerland
                case 3079://Austria
                case 4103://Luxembourg
                case 5127://Liechtenstein
                    return "ger";

                case 10:
                case 2058://Mexico
                case 3082://Spain
                    return "spa";

                case 18:
                case 1042:
                    return "kor";

                case 25:
                case 1049:
                    return "rus";

                default:
                    return "eng";
            }

        }
    }
}
