/*
 * Builds the check-in window, opens the shared fingerprint reader once the window loads, and on
 * each click captures a finger and shows a card number, a match or the reader's own message. The
 * reader's station kind is copied from the CheckinDevice setting before the device is opened. The
 * shared FirData is cleaned up as the window closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenreTor
{
   /// <summary>
   /// The check-in window. At a desk the button finds the card number of the finger on the reader;
   /// at a kiosk it checks that finger against the ID number and type entered.
   /// </summary>
   internal class MainForm : Form
   {
      private FingerPrintReader _FingerPrintReader;
      private TextBox _IdNumber = new TextBox();
      private ComboBox _IdType = new ComboBox();
      private Button _ReadFinger = new Button();
      private Label _Result = new Label();

      public MainForm()
      {
         Text = "FenreTor";
         ClientSize = new Size(320, 120);
         _IdNumber.SetBounds(10, 10, 220, 20);
         _IdType.SetBounds(240, 10, 70, 20);
         _IdType.DropDownStyle = ComboBoxStyle.DropDownList;
         // A drop-down list with index 0 selected always has one of these three strings as
         // SelectedItem, so the cast in the click handler gets a value.
         _IdType.Items.AddRange(new object[] { "P", "E", "L" });
         _IdType.SelectedIndex = 0;
         _ReadFinger.SetBounds(10, 40, 300, 30);
         _ReadFinger.Text = "Read finger";
         _ReadFinger.Click += ReadFinger_Click;
         _Result.SetBounds(10, 80, 300, 30);
         Controls.AddRange(new Control[] { _IdNumber, _IdType, _ReadFinger, _Result });
      }

      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);
         _FingerPrintReader = FingerPrintReader.GetInstance();
         // The station kind must be set on the reader before the device is opened, as Start in the
         // tests does too.
         _FingerPrintReader.CheckinDevice = Globals.CheckinDevice;
         // Only a failed open writes to the label; a successful one leaves it blank.
         if (!_FingerPrintReader.OpenFingerPrintDevice(Handle.ToInt32()))
            _Result.Text = _FingerPrintReader.ResultMessage;
      }

      private void ReadFinger_Click(object sender, EventArgs e)
      {
         // A failed capture or search shows the reader's message; a desk then shows the card
         // number found, while a kiosk goes on to check the finger against the typed ID number and
         // the selected type.
         if (!_FingerPrintReader.FindFingerPrint())
            _Result.Text = _FingerPrintReader.ResultMessage;
         else if (Globals.CheckinDevice != (int)CheckinDevices.KIOSK)
            _Result.Text = "Card number: " + _FingerPrintReader.CardNumber;
         else if (_FingerPrintReader.MatchFirDataToIdNumber(_IdNumber.Text, (string)_IdType.SelectedItem))
            _Result.Text = "Matched";
         else
            _Result.Text = _FingerPrintReader.ResultMessage;
      }

      protected override void OnFormClosed(FormClosedEventArgs e)
      {
         // CleanUp releases the FirData file that searches keep open.
         FirData.GetInstance().CleanUp();
         base.OnFormClosed(e);
      }
   }
}
