/*
 * Builds an EventProvider on a GateDouble, which serves as both connection point container and
 * connection point, and attaches handlers through the _ICoPiiComEvents_Event interface. The double
 * hands out cookies from 1 upward, stores each sink under its cookie, records every cookie it
 * unadvises, and raises a card or chip read by calling every stored sink. The tests check which
 * handlers received which strings and which cookies were unadvised.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using PIICOM10Lib;
using Xunit;

namespace FenreTor.Tests
{
   /// <summary>
   /// Wires the gate's events the way the runtime does: an EventProvider built on the COM object,
   /// here a managed double of the gate's connection point that calls its sinks as the gate would.
   /// </summary>
   public class GateEventsTests
   {
      private class GateDouble : IConnectionPointContainer, IConnectionPoint
      {
         public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
         public readonly List<int> Unadvised = new List<int>();
         private int _LastCookie;

         public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
         {
            // Only the events interface's GUID gets a connection point; any other GUID leaves ppCP
            // null.
            ppCP = riid == typeof(_ICoPiiComEvents).GUID ? this : null;
         }

         public void Advise(object pUnkSink, out int pdwCookie)
         {
            // Cookies start at 1 and rise by one for each Advise, so the first handler added gets
            // cookie 1.
            pdwCookie = ++_LastCookie;
            Sinks.Add(pdwCookie, pUnkSink);
         }

         public void Unadvise(int dwCookie)
         {
            Unadvised.Add(dwCookie);
            Sinks.Remove(dwCookie);
         }

         public void ReadCard(string cardInfo)
         {
            // Loops over a copy of the sinks, so a sink removed during a call does not disturb the
            // loop.
            foreach (object sink in new List<object>(Sinks.Values)) ((_ICoPiiComEvents)sink).DataFromGate(cardInfo);
         }

         public void ReadChip(string cardInfo, string chipId)
         {
            foreach (object sink in new List<object>(Sinks.Values)) ((_ICoPiiComEvents)sink).DataFromGate2(cardInfo, chipId);
         }

         public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
         public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
         public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
         public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
      }

      private readonly GateDouble _Gate = new GateDouble();
      private readonly List<string> _Received = new List<string>();
      private readonly _ICoPiiComEvents_EventProvider _Provider;
      private readonly _ICoPiiComEvents_Event _Events;

      public GateEventsTests()
      {
         _Provider = new _ICoPiiComEvents_EventProvider(_Gate);
         // The events are explicit interface members, so handlers are added through this interface
         // reference.
         _Events = _Provider;
      }

      private void OnCard(string cardInfo) { _Received.Add("card " + cardInfo); }

      private void OnChip(string cardInfo, string chipId) { _Received.Add("chip " + cardInfo + " " + chipId); }

      [Fact]
      public void DataFromGateReachesItsHandler()
      {
         _Events.DataFromGate += OnCard;

         _Gate.ReadCard("1001");

         Assert.Equal(new[] { "card 1001" }, _Received);
      }

      [Fact]
      public void DataFromGate2ReachesOnlyItsOwnHandlers()
      {
         _Events.DataFromGate += OnCard;
         _Events.DataFromGate2 += OnChip;

         _Gate.ReadChip("1001", "04A2");

         // OnCard is attached too, but a chip read calls only DataFromGate2 on each sink, so only
         // OnChip records.
         Assert.Equal(new[] { "chip 1001 04A2" }, _Received);
      }

      [Fact]
      public void RemovingAHandlerDetachesOnlyItsFirstSink()
      {
         _Events.DataFromGate += OnCard;
         _Events.DataFromGate2 += OnChip;
         _Events.DataFromGate += OnCard;

         // The three adds got cookies 1, 2 and 3; removing OnCard unadvises cookie 1 only, so the
         // second OnCard on cookie 3 and OnChip on cookie 2 still receive.
         _Events.DataFromGate -= OnCard;
         _Gate.ReadCard("1001");
         _Gate.ReadChip("1001", "04A2");

         Assert.Equal(new[] { 1 }, _Gate.Unadvised);
         Assert.Equal(new[] { "card 1001", "chip 1001 04A2" }, _Received);
      }

      [Fact]
      public void DisposeDetachesEverySink()
      {
         _Events.DataFromGate += OnCard;
         _Events.DataFromGate2 += OnChip;

         // Dispose unadvises cookies 1 and 2 in the order they were added, so the card read after
         // it reaches no handler.
         _Provider.Dispose();
         _Gate.ReadCard("1001");

         Assert.Equal(new[] { 1, 2 }, _Gate.Unadvised);
         Assert.Empty(_Received);
      }
   }
}
