/*
 * Counts the live subscribers of one shared source and fires a callback when the count goes from
 * zero to one and again when it returns to zero. CreateSubscription hands out DataSubscription
 * objects. Unsubscribing or disposing one removes it from the source's list. UserData is passed to
 * both callbacks so a handler knows which resource to start or stop.
 */
namespace LorraLin.Interface.Core.Feeding {
   using System;
   using System.Collections.Generic;

   using LorraLin.Common;

   class DataSubscription : IDisposable
   {
      public DataSubscription(DataSubscriptionSource source)
      {
         _source = source;
      }

      public void Unsubscribe()
      {
         _source.Unsubscribe(this);
      }

      public void Dispose()
      {
         Unsubscribe();
      }

      DataSubscriptionSource _source;
   }

   class DataSubscriptionSource
   {
      List<DataSubscription> _dataSubscriptions = new List<DataSubscription>();
      object _userData;

      public object UserData
      {
         get{return _userData;}
         set{_userData = value;}
      }
      
      public DataSubscription CreateSubscription()
      {
         DataSubscription dataSubscription = new DataSubscription(this);
         lock(_dataSubscriptions)
         {
            int prevCount = _dataSubscriptions.Count;
            _dataSubscriptions.Add(dataSubscription);

            // Only the subscription that takes the count from 0 to 1 triggers FirstSubscription,
            // and the callback runs while the list lock is still held.
            if(prevCount == 0 && FirstSubscription != null)
            {
               FirstSubscription(dataSubscription, _userData);
            }
         }

         return dataSubscription;
      }

      public void Unsubscribe(DataSubscription sub)
      {
         lock(_dataSubscriptions)
         {
            _dataSubscriptions.Remove(sub);
            // The test runs after every Remove, so unsubscribing again while the list is already
            // empty fires AllUnsubscribed again.
            if(_dataSubscriptions.Count == 0 && AllUnsubscribed != null)
            {
               AllUnsubscribed(sub, _userData);
            }
         }
      }

      public Action<DataSubscription, object> FirstSubscription;
      public Action<DataSubscription, object> AllUnsubscribed;
   }
} // LorraLin.Interface.Core.Feeding namespace
