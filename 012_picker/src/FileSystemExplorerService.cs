/*
 * Supplies the contents of a file-picker tree. Static helpers list the drives, the subdirectories
 * of a path, and the visible files of a path filtered by extension. A WPF value converter picks a
 * computer, drive or folder icon for a tree header string. The listing helpers hold no state and
 * catch every exception, writing it to Trace and returning an empty list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
namespace picker
{
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;

    using System.Collections.Generic;
    using System.Linq;
    using System.Diagnostics;
    using System.Windows.Data;
    using System.Globalization;
    using System.Windows.Media.Imaging;


    public class FileSystemExplorerService
    {  

        /// <summary>
        /// Returns an sdFILEINFO for each file directly in directory that is neither hidden nor
        /// system and whose extension matches typeFilter. The filter is a dotted extension such as
        /// ".txt", or the literal "*.*" for all files.
        /// </summary>
        public static IList<sdFILEINFO> GetChildFiles( string directory, string typeFilter )
        {
            IList<sdFILEINFO> files = new List<sdFILEINFO>();
            
            try
            {
                FileInfo[] allFiles = Directory.GetFiles( directory ).Select( x => new FileInfo( x ) ).ToList().ToArray() as System.IO.FileInfo[];
                foreach( FileInfo file in allFiles )
                {
                    var isHidden = ( file.Attributes & FileAttributes.Hidden ) == FileAttributes.Hidden;
                    var isSystem = ( file.Attributes & FileAttributes.System ) == FileAttributes.System;
                    if( isHidden || isSystem )
                    {
                        continue;
                    }
                    else
                    {
                        // Case is ignored: "Report.TXT" has Extension ".TXT", which lowers to
                        // ".txt" and so matches a filter of ".txt" or ".TXT". A filter like
                        // "*.txt" matches nothing.
                        if( typeFilter == "*.*" || file.Extension.ToLower() == typeFilter.ToLower() )
                        {
                            // A failure building one entry is logged and skips only that file.
                            try
                            {
                                sdFILEINFO f = new sdFILEINFO( file.Name, file.FullName, IconType.OTHERS );
                                files.Add( f );
                            }
                            catch( Exception ex ) 
                            {
                                Trace.WriteLine( ex.Message );
                            }
                        }
                    }
                }

                return files.ToList();
            }
            catch( Exception ex )
            {
                // A missing or unreadable directory discards any entries already gathered and
                // yields an empty list.
                Trace.WriteLine( ex.Message );
            }

            return new List<sdFILEINFO>();
        }


        /// <summary>
        /// Lists immediate subdirectories, hidden ones included, or an empty list if the path
        /// cannot be read.
        /// </summary>
        public static IList<DirectoryInfo> GetChildDirectories( string directory )
        {
            try 
            {
                var childDirectories = Directory.GetDirectories( directory ).Select( x => new DirectoryInfo( x ) ).ToList();
                return childDirectories;
            }

            catch( Exception ex )
            {
                Trace.WriteLine( ex.Message );
            }

            return new List<DirectoryInfo>();
        }

        /// <summary>
        /// Includes drives that are not ready, such as empty removable drives.
        /// </summary>
        public static IList<DriveInfo> GetRootDirectories()
        {
            return DriveInfo.GetDrives().Select( x => x ).ToList();
        }

        
    }


    [ValueConversion(typeof(string),typeof(bool))]
    public class HeaderToImageConverter : IValueConverter
    {
        public static HeaderToImageConverter Instance = new HeaderToImageConverter();

        #region IValueConverter Members  

        /// <summary>
        /// Text containing "Computer" gets the computer image. Otherwise, text containing ":\",
        /// such as "C:\", gets the drive image, and anything else gets the folder image.
        /// </summary>
        public object Convert( object value, Type targetType, object parameter , CultureInfo culture )
        {
            if( ( value as string ).Contains( "Computer" ) )
            {
                return new BitmapImage( new Uri( "pack://application:,,,/picker;component/Images/computer-icon.png" , UriKind.Absolute) );
            }
            else
            if( ( value as string ).Contains( ":\\" ))
            {
                return new BitmapImage( new Uri( "pack://application:,,,/picker;component/Images/diskdrive.png", UriKind.Absolute ) );
            }
            return new BitmapImage( new Uri( "pack://application:,,,/picker;component/Images/folder.png", UriKind.Absolute ) );
        }

        public object ConvertBack( object value, Type targetType, object parameter , System.Globalization.CultureInfo culture )
        {
            throw new NotSupportedException("Cannot convert back");
        }

        #endregion
    }


}
