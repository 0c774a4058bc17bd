/*
 * Loads a language ResourceDictionary from "Lang/<name>.xaml" and looks up display strings by key.
 * The constructor loads the file at once. The name comes from a registry value, or from the
 * current culture's LCID when the registry read throws. Lookups fall back to the key itself when
 * the key is missing.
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
        /// Stays null only if loading returns something that is not a ResourceDictionary, in which
        /// case Get_Lang_Resource tries again.
        /// </summary>
        public ResourceDictionary Lang_Resource;
        public bool Right_To_Left = false;

        public Lang()
        {
            Get_Lang_Resource_File(); 
        }

        public void Get_Lang_Resource_File()
        {
            Uri resourceLocater;
            // For example, a name of "ger" gives the relative URI "Lang/ger.xaml".
            string Uri_str = @"Lang/" + Get_lang_File_name_by_reg();
            resourceLocater = new Uri(Uri_str + ".xaml", System.UriKind.Relative);
            
            try
            {
                // Right-to-left is set from the text "ara" in the path before loading. It
                // therefore stays true even when that file fails and the English fallback loads.
                if (Uri_str.IndexOf("ara") != -1)
                {
                    Right_To_Left = true;
                }
                else
                {
                    Right_To_Left = false;
                }
                Lang_Resource = Application.LoadComponent(resourceLocater) as ResourceDictionary;
            }
            catch (Exception)
            {
                // An exception from this fallback load is not caught, so it leaves the
                // constructor.
                resourceLocater = new Uri(@"Lang/eng.xaml", System.UriKind.Relative);
                Lang_Resource = Application.LoadComponent(resourceLocater) as ResourceDictionary;
            }
        }

        

        public string Get_Lang_Resource(string Key_name)
        {
            string tempstr="";

            try
            {
                if (Lang_Resource == null)
                {
                    Get_Lang_Resource_File();
                }
                // Literal \r and \n sequences stored in the XAML strings become real line breaks.
                // For example, "a\nb" is returned on two lines.
                if (Lang_Resource[Key_name] != null)
                {
                    tempstr = Lang_Resource[Key_name].ToString();
                    tempstr = tempstr.Replace(@"\r", "\r");
                    tempstr = tempstr.Replace(@"\n", "\n");
                }
                else
                {
                    tempstr = Key_name;
                }
            }
            catch (Exception)
            {
                tempstr = Key_name;
            }
            return tempstr;
        }

        

        private string Get_lang_File_name_by_reg()
        {
            try
            {
                RegistryKey lk;
                // Reads the 32-bit registry view of HKLM. A missing subkey makes OpenSubKey return
                // null, so GetValue throws and the culture is used instead. A missing "Lang" value
                // returns "eng" and does not consult the culture.
                lk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                lk = lk.OpenSubKey(@"SOFTWARE\NORRANO\AppCenter"); 
                return (string)lk.GetValue("Lang", "eng");
            }
            catch (Exception)
            {
                return Get_lang_File_name();
            }  
        }

        private string Get_lang_File_name()
        {
            // Matches the numeric LCID, so only the listed Chinese, German, Spanish, Korean and
            // Russian IDs change the result. For example, 0x0407 gives "ger", and every other
            // culture gives "eng".
            switch (CultureInfo.CurrentCulture.LCID)
            {
                //_TW, _SG, _CHT
                case 0x0404:
                case 0x1004:
                case 0x7C04:
                    return "cht";
                //_simplified
                case 0x0004:
                case 0x0804:
                    return "chs";
                //_DE, _DE, _DE, _DE, _DE, _DE
                case 0x0007:
                case 0x0407:
                case 0x0807:
                case 0x0c07:
                case 0x1007:
                case 0x1407:
                    return "ger";
                //_ES, _ES, _ES
                case 0x000a:
                case 0x080a:
                case 0x0c0a:
                    return "spa";
                //_KO, _KO
                case 0x0012:
                case 0x0412:
                    return "kor";
                //_RU
                case 0x0019:
                case 0x0419:
                    return "rus";
                default:
                    return "eng";
            }
        }
    }
}
