/*
 * Shows the tour leaderboard. It reads every entry under the Firebase Database path "Tour", sorts
 * the entries from highest score to lowest and hands them to an EnhancedScroller. Show starts the
 * fetch, and GetListExp fills _data inside a transaction callback. Its continuation then calls
 * OpenScroller, which makes this object the scroller's delegate so the three delegate methods read
 * from _data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using Firebase.Database;
namespace BRITEVEX.UI.TouramentDiaLog
{
    public class TouramentLeaderBoard : MonoBehaviour, IEnhancedScrollerDelegate
    {
        /// <summary>
        /// Replaced with a new list on every fetch, and null until GetListExp first runs.
        /// </summary>
        List<TouramentLeaderBoardContainer> _data;
        public EnhancedScroller myScroller;
        public TouramentLeaderBoardCellView touramentLeaderBoardCellViewPrefabs;
        [SerializeField] private GameObject panelLoading;
        [SerializeField] private GameObject textNeedInternet;
        private bool loaded = false;

        void Start()
        {

        }

        /// <summary>
        /// Loads only once per instance, unless the load fails. With no connection it shows a
        /// notice and leaves loaded false, so the next Show tries again.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    GetListExp();
                    // The loading panel stays up until the fetch finishes, when OpenScroller or
                    // the failure branch hides it.
                    panelLoading.SetActive(true);
                    loaded = true;
                    textNeedInternet.gameObject.SetActive(false);
                }
                else
                {
                    textNeedInternet.gameObject.SetActive(true);
                }
            }
            gameObject.SetActive(true);
        }
        void OpenScroller()
        {
            Debug.Log(_data.Count + "Bao oi o day");
            // The delegate is assigned only once the data is ready, so the scroller never asks for
            // rows while _data is still empty.
            myScroller.Delegate = this;
            myScroller.ReloadData();
            panelLoading.SetActive(false);
        }
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return _data.Count;
        }
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            // Every row has the same fixed height of 52.5 units.
            return 52.5f;
        }
        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            // The scroller returns a new or recycled view built from the prefab, and SetData fills
            // it with this row's entry.
            TouramentLeaderBoardCellView cellView = scroller.GetCellView(touramentLeaderBoardCellViewPrefabs) as TouramentLeaderBoardCellView;
            cellView.SetData(dataIndex, _data[dataIndex]);
            return cellView;
        }
        /// <summary>
        /// A transaction on "Tour" is used to read the whole list: the callback copies the entries
        /// and returns the data unchanged. The list is shown on the main thread, where Unity's
        /// objects answer.
        /// </summary>
        public void GetListExp()
        {
            this._data = new List<TouramentLeaderBoardContainer>();
            DatabaseReference databaseReference = FirebaseDatabase.DefaultInstance.GetReference("Tour");
            databaseReference.RunTransaction(mutableData =>
           {
               // Firebase can run a transaction handler more than once, so the list is cleared
               // first to avoid duplicate rows.
               _data.Clear();
               List<object> leaders = mutableData.Value as List<object>;

               // A missing or empty node gives a null value, which is treated as an empty
               // leaderboard.
               if (leaders == null)
               {
                   leaders = new List<object>();
               }

               foreach (object child in leaders)
               {
                   // Children that are not key-value maps are skipped. The ones that are kept must
                   // hold both "name" and "score".
                   if (!(child is Dictionary<string, object> entry))
                   {
                       continue;
                   }
                   string name = (string)entry["name"];
                   // The score goes through its string form instead of a cast, so a boxed long
                   // from the database still yields an int.
                   int score = int.Parse(entry["score"].ToString());
                   Debug.Log(score);
                   TouramentLeaderBoardContainer container = new TouramentLeaderBoardContainer(name, score);
                   _data.Add(container);
                   Debug.Log(name);
               }
               return TransactionResult.Success(mutableData);
           }).ContinueWith(task =>
         {
             if (task.Exception != null)
             {
                 Debug.Log(task.Exception.ToString() + '/' + task.Exception.Message);
                 // The next Show tries again.
                 loaded = false;
                 panelLoading.SetActive(false);
             }
             else if (task.IsCompleted)
             {
                 // Sort uses CompareTo, which compares other against this and so gives descending
                 // order. For example, scores 40, 90 and 70 end up as 90, 70, 40.
                 _data.Sort();
                 OpenScroller();
             }
         }, TaskScheduler.FromCurrentSynchronizationContext());

        }
    }
    public class TouramentLeaderBoardContainer : System.IComparable<TouramentLeaderBoardContainer>
    {
        public string name;
        public int score;

        public TouramentLeaderBoardContainer(string name, int score)
        {
            this.name = name;
            this.score = score;
        }

        public int CompareTo(TouramentLeaderBoardContainer other)
        {
            // Reversing the comparison puts higher scores first. List.Sort does not keep a stable
            // order for equal scores.
            return other.score.CompareTo(this.score);
        }
    }
}
