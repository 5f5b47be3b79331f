/*
 * Each test starts from the same state: PicturesDir points at a temporary folder, FINGER_ON_SENSOR
 * names finger.txt there, the shared FirData is cleaned up, and FirData.txt is rewritten with one
 * player record and one employee record. Start sets the station kind on Globals and on the shared
 * reader and opens the device, and LayFinger writes the text the next capture reads. The tests
 * assert the reader's result, card number and message for desk and kiosk stations, and how FirData
 * steps through its records.
 */
using System;
using System.IO;
using FenreTor;
using Xunit;

namespace FenreTor.Tests
{
   /// <summary>
   /// Drives FingerPrintReader and FirData as the main window does, on the stand-in SDK, with a
   /// FirData.txt in a folder of the tests' own.
   /// </summary>
   public class FingerPrintReaderTests
   {
      /// <summary>
      /// Each record line is "type,card number,FIR"; these FIRs fill the third field, and
      /// UnknownFir appears in no record.
      /// </summary>
      private const string PlayerFir = "FIR-PLAYER-1001-AAECAwQFBgcICQoLDA0ODxAREhM";
      private const string EmployeeFir = "FIR-EMPLOYEE-2002-FBUWFxgZGhscHR4fICEiIyQlJic";
      private const string UnknownFir = "FIR-UNKNOWN-9999-KCkqKywtLi8wMTIzNDU2Nzg5Ojs";
      /// <summary>
      /// One folder for the whole class, created once when the type is initialized.
      /// </summary>
      private static readonly string Folder =
         Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
      private static readonly string FirDataFile = Path.Combine(Folder, "FirData.txt");
      private static readonly string FingerFile = Path.Combine(Folder, "finger.txt");

      public FingerPrintReaderTests()
      {
         Globals.PicturesDir = Folder;
         Environment.SetEnvironmentVariable("FINGER_ON_SENSOR", FingerFile);
         // As when the window closes; the scan's reader keeps the file open until then.
         FirData.GetInstance().CleanUp();
         // Rewritten for every test, since some tests delete or overwrite it.
         File.WriteAllLines(FirDataFile, new[] { "P,1001," + PlayerFir, "E,2002," + EmployeeFir });
      }

      private static FingerPrintReader Start(CheckinDevices checkinDevice)
      {
         Globals.CheckinDevice = (int)checkinDevice;
         FingerPrintReader reader = FingerPrintReader.GetInstance();
         reader.CheckinDevice = Globals.CheckinDevice;
         // The reader's message becomes the assertion's text, so a failed open shows its reason.
         Assert.True(reader.OpenFingerPrintDevice(0), reader.ResultMessage);
         return reader;
      }

      private static void LayFinger(string firText)
      {
         File.WriteAllText(FingerFile, firText);
      }

      [Fact]
      public void StartOpensTheDevice()
      {
         // Handle 0 is passed, so the device opens with no window.
         Assert.True(FingerPrintReader.GetInstance().OpenFingerPrintDevice(0));
      }

      [Fact]
      public void DeskFindsTheCardNumberOfAFingerAmongThePrints()
      {
         FingerPrintReader reader = Start(CheckinDevices.DESK);
         LayFinger(EmployeeFir);

         Assert.True(reader.FindFingerPrint());
         Assert.Equal("2002", reader.CardNumber);
      }

      [Fact]
      public void DeskFindsNoMatchForAnUnknownOrShortFingerAfterAMatch()
      {
         FingerPrintReader reader = Start(CheckinDevices.DESK);
         foreach (string finger in new[] { UnknownFir, "FIR-TOO-SHORT" })
         {
            // Making a match first shows that the failure and its message that follow come from
            // the new capture.
            LayFinger(EmployeeFir);
            Assert.True(reader.FindFingerPrint());

            LayFinger(finger);
            // At a desk a too-short FIR gives the same "No match found" as an unknown one.
            Assert.False(reader.FindFingerPrint());
            Assert.Equal("No match found", reader.ResultMessage);
         }
      }

      [Fact]
      public void DeskWithoutPrintsSaysSo()
      {
         FingerPrintReader reader = Start(CheckinDevices.DESK);
         LayFinger(EmployeeFir);

         File.Delete(FirDataFile);
         Assert.False(reader.FindFingerPrint());
         Assert.Equal("No finger print data found", reader.ResultMessage);

         // CleanUp releases what FirData holds from the search on the missing file before the
         // empty file is written.
         FirData.GetInstance().CleanUp();
         File.WriteAllText(FirDataFile, "");
         Assert.False(reader.FindFingerPrint());
         Assert.Equal("No finger print data found", reader.ResultMessage);
      }

      [Fact]
      public void FailedCaptureIsReported()
      {
         FingerPrintReader reader = Start(CheckinDevices.DESK);
         // With no finger file the capture fails.
         File.Delete(FingerFile);

         Assert.False(reader.FindFingerPrint());
         Assert.Equal("Error capturing finger print", reader.ResultMessage);
      }

      [Fact]
      public void KioskChecksTheFingerAgainstTheIdNumberAndType()
      {
         FingerPrintReader reader = Start(CheckinDevices.KIOSK);
         LayFinger(EmployeeFir);
         Assert.True(reader.FindFingerPrint());

         // One capture serves several ID checks.
         Assert.True(reader.MatchFirDataToIdNumber("2002", "E"));

         // The employee finger against the player record finds the record but no match.
         Assert.False(reader.MatchFirDataToIdNumber("1001", "P"));
         Assert.Equal("No match found", reader.ResultMessage);

         // An unknown number, or a known number under another type, gives "ID Number Not Found".
         foreach (string[] id in new[] { new[] { "3003", "E" }, new[] { "2002", "P" } })
         {
            Assert.False(reader.MatchFirDataToIdNumber(id[0], id[1]));
            Assert.Equal("ID Number Not Found", reader.ResultMessage);
         }
      }

      [Fact]
      public void KioskRejectsAShortCapture()
      {
         FingerPrintReader reader = Start(CheckinDevices.KIOSK);
         LayFinger("FIR-TOO-SHORT");

         // At a kiosk the short FIR fails at capture, whereas at a desk it reaches the search and
         // finds no match.
         Assert.False(reader.FindFingerPrint());
         Assert.Equal("Unable to read finger, please try again", reader.ResultMessage);
      }

      [Fact]
      public void FirDataReadsOneRecordALine()
      {
         FirData firData = FirData.GetInstance();

         // GetFirstFir moves to the first record and GetNextFir to each later one, with
         // CurrentIdType and CurrentCardNumber following; null marks the end.
         Assert.Equal(PlayerFir, firData.GetFirstFir());
         Assert.Equal("P", firData.CurrentIdType);
         Assert.Equal("1001", firData.CurrentCardNumber);
         Assert.Equal(EmployeeFir, firData.GetNextFir());
         Assert.Equal("E", firData.CurrentIdType);
         Assert.Equal("2002", firData.CurrentCardNumber);
         Assert.Null(firData.GetNextFir());
      }

      [Fact]
      public void AMalformedLineIsPassedOver()
      {
         // The middle line uses semicolons, so it is passed over and the employee is still found
         // on the third line.
         File.WriteAllLines(FirDataFile, new[] { "P,1001," + PlayerFir, "E;2002;" + EmployeeFir, "E,2002," + EmployeeFir });
         FingerPrintReader reader = Start(CheckinDevices.DESK);
         LayFinger(EmployeeFir);

         Assert.True(reader.FindFingerPrint());
         Assert.Equal("2002", reader.CardNumber);
      }
   }
}
