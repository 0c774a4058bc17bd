/*
 * Describes one profile entry for display, with its name, visibility, list index, file path and
 * brushes. Ext_Profile_Path and Delete_Profile both derive a companion file path from Profile_Path
 * in the same way. Profile_Index reads the number out of a name of the form "Profile n" for
 * sorting.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace CalbeVex
{
    public class Profile_Comb_Class
    {
        public string Profile_show_name { set; get; }

        public string Profile_Name { set; get; }
        public Visibility But_Vis { set; get; }
        public int Index { set; get; }
        public String Profile_Path { set; get; }
        public SolidColorBrush BK1 { set; get; }
        public SolidColorBrush BK2 { set; get; }
        public SolidColorBrush BK3 { set; get; }
        public LinearGradientBrush BK_Linear { set; get; }

        public string Ext_Profile_Path
        {
            get
            {
                // Splits at the last backslash and replaces every "Pro" in the file-name part
                // only, so C:\Data\Pro3.xml becomes C:\Data\ExtPro3.xml. Profile_Path must contain
                // a backslash, otherwise Substring(-1) throws.
                int T_index = Profile_Path.LastIndexOf("\\");
                string T_Path = Profile_Path.Substring(T_index);
                T_Path = T_Path.Replace("Pro", "ExtPro");
                T_Path = Profile_Path.Substring(0, T_index) + T_Path;
                return T_Path;
            }
        }
        public int Profile_Index
        {
            get
            {
                // Whenever "Profile " appears anywhere, the number is taken from the ninth
                // character on, so the name is expected to start with it. "Profile 3" gives 3, an
                // unparsable rest gives 0, and a name without the prefix gives 999.
                string Head = "Profile ";
                int ret = 999;
                ret = Profile_Name.IndexOf(Head);
                if (ret != -1)
                {
                    int.TryParse(Profile_Name.Substring(Head.Length, Profile_Name.Length - Head.Length), out ret);
                    return ret;
                }
                else
                {
                    //Profile Off
                    ret = 999;
                    return ret;
                }
            }
        }
        public Profile_Comb_Class(string mProfile_Name,Visibility mBut_Vis,int mIndex,String mProfile_Path)
        {
            Profile_Name = mProfile_Name;
            But_Vis = mBut_Vis;
            Index = mIndex;
            Profile_Path = mProfile_Path;
        }

        /// <summary>
        /// Deletes the profile file and its ExtPro companion, built as in Ext_Profile_Path, but
        /// only when the profile file exists. Any exception is swallowed, so if the second delete
        /// fails the first one stays done.
        /// </summary>
        public void Delete_Profile()
        {
            try
            {
                if(File.Exists(Profile_Path))
                {
                    int T_index = Profile_Path.LastIndexOf("\\");
                    string T_Path = Profile_Path.Substring(T_index);
                    T_Path = T_Path.Replace("Pro", "ExtPro");
                    T_Path = Profile_Path.Substring(0, T_index) + T_Path;

                    File.Delete(Profile_Path);
                    File.Delete(T_Path);
                }
            }
            catch(Exception)
            {

            }
        }
    }
}
