// Stand-ins for outside services: XFrameEffect (a camera effect that can be switched on and off),
// Facebook analytics (prints each event), Firebase Realtime Database (in memory, for this run),
// Unity Ads (a plain stand-in: always ready, every video finishes) and a store for in-app purchases
// (a billing stand-in: every purchase comes back unpaid unless a test's own call makes it pay).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace XFrameEffect
{
    public class XFrameManager : MonoBehaviour { }
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Console.WriteLine("[analytics] " + logEvent);
    }
}

namespace Firebase.Database
{
    public class MutableData
    {
        public object Value { get; set; }
    }

    public class DataSnapshot
    {
        public object Value { get; internal set; }
    }

    public class TransactionResult
    {
        internal MutableData data;
        public static TransactionResult Success(MutableData resultData) => new TransactionResult { data = resultData };
    }

    public class DatabaseReference
    {
        readonly string path;
        internal DatabaseReference(string path) { this.path = path; }

        /// <summary>
        /// Runs the handler on the stored value and stores what it returns; a handler that throws
        /// fails the task and stores nothing.
        /// </summary>
        public Task<DataSnapshot> RunTransaction(Func<MutableData, TransactionResult> transaction)
        {
            var store = FirebaseDatabase.DefaultInstance.values;
            lock (store)
            {
                store.TryGetValue(path, out var value);
                TransactionResult result;
                try { result = transaction(new MutableData { Value = value }); }
                catch (Exception e) { return Task.FromException<DataSnapshot>(e); }
                if (result.data != null) store[path] = result.data.Value;
                return Task.FromResult(new DataSnapshot { Value = store.TryGetValue(path, out var now) ? now : null });
            }
        }
    }

    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public DatabaseReference GetReference(string path) => new DatabaseReference(path);
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }
    public static class Advertisement
    {
        public static bool IsReady(string placementId = null) => true;
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[ads] " + placementId + " finished");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static bool payNext;
        /// <summary>Answers the purchase of a product: paid or not.</summary>
        public static void Buy(string productId, Action<string, bool> onResult)
        {
            bool paid = payNext;
            payNext = false;
            Debug.Log("[store] " + productId + (paid ? " paid" : " not paid"));
            onResult(productId, paid);
        }
        /// <summary>Only the tests may make the next purchase pay.</summary>
        internal static void PayNextPurchase() => payNext = true;
    }
}
