// Stand-in for the fingerprint SDK, which no package registry serves and which drives a sensor that
// this machine lacks. It holds only what FingerPrintReader calls. Its sensor is a file: the
// environment variable FINGER_ON_SENSOR names a file holding the FIR text of the finger laid on
// it, and a capture reads that text. Two FIR texts match when they are equal.
using System;
using System.IO;

namespace SecuGen.SecuBSPPro.Windows
{
   public enum BSPError
   {
      ERROR_NONE,
      CAPTURE_FAILED
   }

   public enum FIRPurpose
   {
      VERIFY
   }

   public class BSPInitInfo
   {
      public int EnrollImageQuality;
      public int VerifyImageQuality;
      public int SecurityLevel;
   }

   public class DeviceInfo
   {
   }

   public class CaptureWindowOption
   {
      public int WindowStyle;
   }

   public class SecuBSPMx
   {
      public short DeviceID;
      public bool IsMatched;
      public string FIRTextData;
      public CaptureWindowOption CaptureWindowOption = new CaptureWindowOption();

      // One sensor is attached.
      public int DeviceNum
      {
         get { return 1; }
      }

      public short GetDeviceID(int index)
      {
         return (short)index;
      }

      public BSPError GetInitInfo(BSPInitInfo initInfo)
      {
         return BSPError.ERROR_NONE;
      }

      public BSPError SetInitInfo(BSPInitInfo initInfo)
      {
         return BSPError.ERROR_NONE;
      }

      public BSPError EnumerateDevice()
      {
         return BSPError.ERROR_NONE;
      }

      public BSPError OpenDevice()
      {
         return BSPError.ERROR_NONE;
      }

      public BSPError CloseDevice()
      {
         return BSPError.ERROR_NONE;
      }

      public BSPError GetDeviceInfo(DeviceInfo deviceInfo)
      {
         return BSPError.ERROR_NONE;
      }

      public BSPError MonitorDevice(bool monitor, int windowHandle)
      {
         return BSPError.ERROR_NONE;
      }

      /// <summary>
      /// Reads the finger on the sensor; with no finger file it fails and FIRTextData is kept.
      /// </summary>
      public BSPError Capture(FIRPurpose purpose)
      {
         string fingerFile = Environment.GetEnvironmentVariable("FINGER_ON_SENSOR");
         if (fingerFile == null || !File.Exists(fingerFile))
            return BSPError.CAPTURE_FAILED;

         FIRTextData = File.ReadAllText(fingerFile).Trim();
         return BSPError.ERROR_NONE;
      }

      public BSPError VerifyMatch(string capturedFir, string storedFir)
      {
         IsMatched = capturedFir == storedFir;
         return BSPError.ERROR_NONE;
      }
   }
}
