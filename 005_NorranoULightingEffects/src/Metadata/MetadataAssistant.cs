using System;
using System.IO;

namespace Norrano.ULightingEffects.Metadata
{
    public static class MetadataAssistant
    {
        /// <summary>
        /// The path of a file beside this library.
        /// </summary>
        public static string GetCurrentWorkingDirectory(string fileName)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(MetadataAssistant).Assembly.Location), fileName);
        }
    }
}
