/*
 * Writes tournament scores to the shared Tour node, with one instance kept across scenes through
 * ins. Each call runs one database transaction that reads the whole list of name and score
 * entries, updates or appends this name's entry, and writes the list back.
 */
using System.Collections.Generic;
using Firebase.Database;
using UnityEngine;

namespace BRITEVEX.UI.IAP
{
    /// <summary>
    /// Sends tournament scores to the "Tour" leaderboard, kept across scenes.
    /// </summary>
    public class FireBaseManager : MonoBehaviour
    {
        public static FireBaseManager ins;

        private void Awake()
        {
            if (ins == null)
            {
                ins = this;
                DontDestroyOnLoad(gameObject);
            }
            else
                Destroy(gameObject);
        }

        /// <summary>
        /// Keeps each name's best score: a lower score than the one stored changes nothing.
        /// </summary>
        public void AddTourToLeaders(string name, int score)
        {
            DatabaseReference databaseReference = FirebaseDatabase.DefaultInstance.GetReference("Tour");
            databaseReference.RunTransaction(mutableData =>
            {
                // A missing or non-list value starts an empty list, so the first score creates the
                // node.
                List<object> leaders = mutableData.Value as List<object>;
                if (leaders == null)
                {
                    leaders = new List<object>();
                }
                Dictionary<string, object> entry = null;
                // The loop does not stop at a match, so if a name appears twice, the last matching
                // entry is the one updated.
                foreach (object child in leaders)
                {
                    if (child is Dictionary<string, object> leader && (string)leader["name"] == name)
                        entry = leader;
                }
                if (entry == null)
                {
                    leaders.Add(new Dictionary<string, object> { { "name", name }, { "score", score } });
                }
                else if (int.Parse(entry["score"].ToString()) < score)
                {
                    // Reached only when the stored score is lower; it is parsed from its text, so
                    // an int or a long both compare. A stored 120 with a new 150 becomes 150, and
                    // with 95 stays 120.
                    entry["score"] = score;
                }
                mutableData.Value = leaders;
                return TransactionResult.Success(mutableData);
            });
        }
    }
}
