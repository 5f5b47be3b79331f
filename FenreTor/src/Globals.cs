using System;
using System.Configuration;
using System.IO;

namespace FenreTor
{
   /// <summary>
   /// The kinds of check-in station; the CheckinDevice setting names one of them.
   /// </summary>
   internal enum CheckinDevices
   {
      DESK,
      KIOSK
   }

   /// <summary>
   /// The program's settings, read from App.config.
   /// </summary>
   internal static class Globals
   {
      // Kept as a full path, since FirData joins the file name on with a backslash; a relative
      // setting is taken from the program's own folder.
      public static string PicturesDir = Path.GetFullPath(Path.Combine(
         AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["PicturesDir"]));

      public static int CheckinDevice =
         (int)Enum.Parse(typeof(CheckinDevices), ConfigurationManager.AppSettings["CheckinDevice"]);
   }
}
