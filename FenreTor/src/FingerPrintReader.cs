/*
 * Reads stored fingerprint records from a comma-separated text file and checks a freshly captured
 * fingerprint against them with the SecuGen SDK. FirData walks the file one line at a time:
 * GetFirstFir opens it and returns the first valid record, and GetNextFir continues from the same
 * reader, both returning null at the end. FingerPrintReader is a shared instance that opens the
 * device, captures a print and keeps its text in a static field. FindFingerPrint either only
 * captures (kiosk) or scans every record for any match, while MatchFirDataToIdNumber later
 * verifies the stored capture against the record for one ID.
 */
using System;
using System.IO;
using SecuGen.SecuBSPPro.Windows;

namespace FenreTor
{
   /// <summary>
   /// Holds one open reader over the file, so CurrentCardNumber and CurrentIdType always describe
   /// the record last returned by GetFirstFir or GetNextFir.
   /// </summary>
   internal class FirData
   {
      /// <summary>
      /// A line must split on commas into exactly three fields: type, card number, FIR text. For
      /// example, "P,1234,AQAA" yields type "P", card "1234" and text "AQAA", while "P,1234" is
      /// skipped.
      /// </summary>
      private const int _FieldsInFile = 3;
      private string _FirDataFile;
      private string _ThisLineOfData;

      /// <summary>
      /// Shared between GetFirstFir and GetNextFir; it carries the scan position from one call to
      /// the next.
      /// </summary>
      StreamReader streamReader = null;
      StreamWriter streamWriter = null;

      private string _CurrentCardNumber;
      public string CurrentCardNumber
      {
         get { return _CurrentCardNumber; }
      }

      // Values are: P for Player ID, E for Employee ID, L for License ID
      private string _CurrentIdType;
      public string CurrentIdType
      {
         get { return _CurrentIdType; }
      }

      private static FirData _FirDataInstance = null;

      /// <summary>
      /// Callers go through this one instance so that FingerPrintReader reads the same scan
      /// position and Current values that the scan methods set.
      /// </summary>
      public static FirData GetInstance()
      {
         if (_FirDataInstance == null)
         {
            _FirDataInstance = new FirData();
         }

         return _FirDataInstance;
      }

      /// <summary>
      /// Builds the file path, adding a backslash only when needed: a PicturesDir of C:\Pics
      /// becomes C:\Pics\FirData.txt. The card number reads "0" until a record is loaded.
      /// </summary>
      public FirData()
      {
         _FirDataFile = Globals.PicturesDir;
         if (!_FirDataFile.EndsWith("\\")) _FirDataFile += "\\";
         _FirDataFile += "FirData.txt";

         _CurrentCardNumber = "0";
      }

      /// <summary>
      /// Closes and nulls both streams, ignoring any error, so a scan left open by an early return
      /// is released.
      /// </summary>
      public void CleanUp()
      {
         try
         {
            if (streamReader != null)
            {
               streamReader.Close();
               streamReader = null;
            }

            if (streamWriter != null)
            {
               streamWriter.Close();
               streamWriter = null;
            }
         }
         catch (Exception) { }
      }

      /// <summary>
      /// Restarts the scan from the top by closing any earlier reader. A missing file is created
      /// empty; ReadLine then returns null, Split throws, and the catch returns null, which callers
      /// treat as no data.
      /// </summary>
      public string GetFirstFir()
      {
         try
         {
            if (!File.Exists(_FirDataFile))
            {
               File.Create(_FirDataFile).Close();
            }

            if (streamReader != null)
            {
               streamReader.Close();
            }

            streamReader = new StreamReader(_FirDataFile);
            _ThisLineOfData = streamReader.ReadLine();

            string[] splitLine = _ThisLineOfData.Split(',');
            // A line with a different field count, a blank one too, is passed over for the next.
            if (splitLine.Length == _FieldsInFile)
            {
               _CurrentIdType = splitLine[0];
               _CurrentCardNumber = splitLine[1];
               return splitLine[2];
            }

            return GetNextFir();
         }
         catch (Exception) { return null; }
      }

      /// <summary>
      /// Reaching the end of the file makes ReadLine return null, and the exception from Split
      /// becomes the null result. Calling this before GetFirstFir also returns null, as the reader
      /// is still null.
      /// </summary>
      public string GetNextFir()
      {
         try
         {
            _ThisLineOfData = streamReader.ReadLine();

            string[] splitLine = _ThisLineOfData.Split(',');
            if (splitLine.Length == _FieldsInFile)
            {
               _CurrentIdType = splitLine[0];
               _CurrentCardNumber = splitLine[1];
               return splitLine[2];
            }

            return GetNextFir();
         }
         catch (Exception) { return null; }
      }
   }

   internal class FingerPrintReader
   {
      /// <summary>
      /// One SDK object, held statically and created with the first instance, serves every device
      /// and match call.
      /// </summary>
      private static SecuGen.SecuBSPPro.Windows.SecuBSPMx _SecuBSP;
      private static FingerPrintReader _FingerPrintReader = null;
      private bool _DeviceOpened;
      private string _CardNumber;
      private string _ResultMessage;
      private int _CheckinDevice;
      /// <summary>
      /// Static so that the print captured by FindFingerPrint stays available to a later
      /// MatchFirDataToIdNumber call.
      /// </summary>
      private static string _CapturedFirText;

      private FingerPrintReader()
      {
         _DeviceOpened = false;
      }

      public string CardNumber
      {
         get { return _CardNumber; }
      }

      public string ResultMessage
      {
         get { return _ResultMessage; }
      }

      public int CheckinDevice
      {
         set { _CheckinDevice = value; }
      }

      /// <summary>
      /// Only the first call sets the message to "NONE" and creates the SDK object.
      /// </summary>
      public static FingerPrintReader GetInstance()
      {
         if (_FingerPrintReader == null)
         {
            _FingerPrintReader = new FingerPrintReader();
            _FingerPrintReader._ResultMessage = "NONE";
            _SecuBSP = new SecuGen.SecuBSPPro.Windows.SecuBSPMx();
         }

         return _FingerPrintReader;
      }

      /// <summary>
      /// Reopens the device from a clean state on each call, and returns false with ResultMessage
      /// set if init info, opening or device info fails.
      /// </summary>
      public bool OpenFingerPrintDevice(int handle)
      {
         SecuGen.SecuBSPPro.Windows.BSPError err;

         if (_DeviceOpened == true) 
         {
            _SecuBSP.CloseDevice();
            _DeviceOpened = false;
         }

         BSPInitInfo _BSPInitInfo = new BSPInitInfo();
         err = _SecuBSP.GetInitInfo(_BSPInitInfo);

         if (err != BSPError.ERROR_NONE)
         {
            _ResultMessage = "Could not get init info. Error: ";
            _ResultMessage += err.ToString();
            return false;
         }

         // Kiosk check-in, taken from Globals.CheckinDevice, lowers the verify quality from 50 to
         // 25.
         _BSPInitInfo.EnrollImageQuality = 70;
         _BSPInitInfo.VerifyImageQuality = 50;
         _BSPInitInfo.SecurityLevel = 8;
         if(Globals.CheckinDevice == (int)CheckinDevices.KIOSK)
            _BSPInitInfo.VerifyImageQuality = 25;
            
         // A failure here only sets the message; setup goes on and later steps may overwrite it.
         err = _SecuBSP.SetInitInfo(_BSPInitInfo);

         if(err != BSPError.ERROR_NONE)
         {
            _ResultMessage = "Error setting init info";
         }

         err = _SecuBSP.EnumerateDevice();
         // The loop keeps the last enumerated ID. The value 3 stays when enumeration fails or
         // DeviceNum is 0.
         short deviceId = 3;

         if (err == BSPError.ERROR_NONE)
         {
            for (int i = 0; i < _SecuBSP.DeviceNum; i++)
               deviceId = _SecuBSP.GetDeviceID(i); // Get the available device id.
         }

         _SecuBSP.DeviceID = deviceId;

         if (_DeviceOpened == false)
         {
            err = _SecuBSP.OpenDevice(); // Initialize the reader

            if (err != BSPError.ERROR_NONE)
            {
               _ResultMessage = "Could not open device. Error: ";
               _ResultMessage += err.ToString();
               return false;
            }

            _DeviceOpened = true;
         }

         DeviceInfo devInfo = new DeviceInfo();
         err = _SecuBSP.GetDeviceInfo(devInfo);

         if (err != BSPError.ERROR_NONE)
         {
            _ResultMessage = "Problem obtaining device info. Error: ";
            _ResultMessage += err.ToString();
            return false;
         }

         // Device events are reported to the window handle the caller passed in.
         _SecuBSP.MonitorDevice(true, handle);

         return true;
      }

      /// <summary>
      /// Needs a capture from an earlier FindFingerPrint. Only the first record whose card number
      /// and type both equal the arguments is verified, and that result decides the answer.
      /// </summary>
      public bool MatchFirDataToIdNumber(string IdNumber, string typeOfID)
      {
         if (_CapturedFirText == null)
         {
            _ResultMessage = "Error Capturing Fingerprint";
            return false;
         }

         SecuGen.SecuBSPPro.Windows.BSPError err;
         string firDataStr;
         _SecuBSP.CaptureWindowOption.WindowStyle = 1;

         firDataStr = FirData.GetInstance().GetFirstFir();

         while (firDataStr != null)
         {
            if ((FirData.GetInstance().CurrentCardNumber.CompareTo(IdNumber) == 0) &&
               (FirData.GetInstance().CurrentIdType.CompareTo(typeOfID) == 0))
            {
               // The reader stays open where the scan stopped; FirData.CleanUp closes it.
               err = _SecuBSP.VerifyMatch(_CapturedFirText, firDataStr);
               if (err == BSPError.ERROR_NONE)
               {
                  if (_SecuBSP.IsMatched)
                  {
                     return true;
                  }
                  else
                  {
                     _ResultMessage = "No match found";
                     return false;
                  }
               }

               _ResultMessage = "Error: ";
               _ResultMessage += err.ToString();
               return false;
            }

            firDataStr = FirData.GetInstance().GetNextFir();
         }

         _ResultMessage = "ID Number Not Found";
         return false;
      }

      /// <summary>
      /// Captures one print for verification. Kiosk mode only stores it; other modes look for any
      /// stored record that matches and set CardNumber from it.
      /// </summary>
      public bool FindFingerPrint()
      {
         SecuGen.SecuBSPPro.Windows.BSPError err;
         try
         {
            // Cleared first so CardNumber stays null after every failed search.
            _CardNumber = null;
            _SecuBSP.CaptureWindowOption.WindowStyle = 1;
            err = _SecuBSP.Capture(FIRPurpose.VERIFY);  

            if (err == BSPError.ERROR_NONE)
            {
               string firDataStr;
               _CapturedFirText = _SecuBSP.FIRTextData;
              
               // This branch uses _CheckinDevice, set through the CheckinDevice property, not
               // Globals.CheckinDevice.
               if(_CheckinDevice == (int)CheckinDevices.KIOSK)
               {//For Kiosk, store new print and close
                  // A capture text shorter than 26 characters is rejected. One of exactly 26
                  // passes here, but a text must be over 26 to be compared later.
                  if (_CapturedFirText.Length < 26)
                  {
                     _ResultMessage = "Unable to read finger, please try again";
                     return false;
                  }

                  return true;
               }
               else
               {//Go through stored prints looking for match
                  firDataStr = FirData.GetInstance().GetFirstFir();
               }

               // Null here covers an empty file, a file with no three-field lines, and a read
               // failure.
               if(firDataStr == null)
               {
                  _ResultMessage = "No finger print data found";
                  return false;
               }
               
               // Both texts must be longer than 26 characters before they are compared. A record
               // that is not compared counts as no match, as IsMatched still holds an earlier result.
               if ((_CapturedFirText.Length > 26) && (firDataStr.Length > 26))
                  err = _SecuBSP.VerifyMatch(_CapturedFirText, firDataStr);

               // Goes on to the next stored print until one matches. A record that was not compared
               // or whose VerifyMatch failed does not match.
               while (firDataStr != null)
               {
                  if ((err == BSPError.ERROR_NONE) && (_CapturedFirText.Length > 26) &&
                     (firDataStr.Length > 26) && _SecuBSP.IsMatched)
                  {
                     // The card number comes from FirData's current record, which is the one just
                     // verified.
                     _CardNumber = FirData.GetInstance().CurrentCardNumber;
                     return true;
                  }
                  else
                  {
                     firDataStr = FirData.GetInstance().GetNextFir();
                     if (firDataStr == null)
                     {
                        _ResultMessage = "No match found";
                        return false;
                     }

                     if ((_CapturedFirText.Length > 26) && (firDataStr.Length > 26))
                        err = _SecuBSP.VerifyMatch(_CapturedFirText, firDataStr);
                  }
               }

               _ResultMessage = "No match found";
               return false;
            }

            _ResultMessage = "Error capturing finger print";
            return false;
         }
         catch (Exception ex)
         {
            _ResultMessage = ex.Message;
            return false;
         }
      }
   }
}
