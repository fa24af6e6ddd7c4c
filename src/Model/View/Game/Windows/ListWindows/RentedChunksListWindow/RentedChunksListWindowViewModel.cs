/*
 * Keeps a caption/value list of rented chunks. The constructor and every change of reference point
 * rebuild it, placing chunks with time left before expired ones and ordering each group by
 * Manhattan distance from the reference point. Items exposes the same list instance, refilled in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Model.RentChunk;
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Model.View.Game.Windows.ListWindows.RentedChunksListWindow
{
	public class RentedChunksListWindowViewModel : IRentedChunksListWindowViewModel
	{
		#region Fields

		private Vector2i _referencePoint;
		private readonly List<IRentedChunk> _rentedChunks;

		private readonly List<Couple<string, object>> _itemsList = new List<Couple<string, object>>();

		#endregion Fields

		#region Properties

		public bool IsSharingChunksWithFriends {
			get;
			set;
		}

		public List<Couple<string, object>> Items {
			get {
				return _itemsList;
			}
		}

		/// <summary>
		/// Recomputed on each read, and expired chunks are included in the sum.
		/// </summary>
		public long TotalDailyRentPrice {
			get {
				return _rentedChunks.Sum(x => x.DailyRentPrice);
			}
		}
		#endregion Properties


		public RentedChunksListWindowViewModel(List<IRentedChunk> rentedChunks)
		{
			_rentedChunks = rentedChunks;
			UpdateItemList();
		}

		#region Methods

		public void Reset()
		{
		}

		public bool IsValid(object value)
		{
			return true;
		}

		public void SetReferencePoint(Vector2i referencePoint)
		{
			// An unchanged point skips the rebuild.
			if (_referencePoint == referencePoint) {
				return;
			}
			_referencePoint = referencePoint;
			UpdateItemList();
		}


		public void UpdateItemList()
		{
			_itemsList.Clear ();

			if (_rentedChunks == null) {
				return;
			}

			var expiredList = new List<IRentedChunk> ();
			var nonExpiredList = new List<IRentedChunk> ();
			for (int i = 0; i < _rentedChunks.Count; i++) {
				IRentedChunk item = _rentedChunks [i];

				// Zero time left counts as expired.
				if (item.TimeLeft <= TimeSpan.Zero) {
					expiredList.Add (item);
				} else {
					nonExpiredList.Add (item);
				}
			}

			// Example: with reference (0,0), a chunk at (1,1) has distance 2 and sorts before one
			// at (3,1) with distance 4; equal distances have no guaranteed order because List.Sort
			// is unstable.
			nonExpiredList.Sort ((e1, e2) => Vector2i.ManhattanDistance (e1.Position, _referencePoint).CompareTo
			                     (Vector2i.ManhattanDistance (e2.Position, _referencePoint)));
			expiredList.Sort ((e1, e2) => Vector2i.ManhattanDistance (e1.Position, _referencePoint).CompareTo
			                  (Vector2i.ManhattanDistance (e2.Position, _referencePoint)));

			_itemsList.AddRange (nonExpiredList.Select (c => new Couple<string, object> (c.Title, c)));
			_itemsList.AddRange (expiredList.Select (c => new Couple<string, object> (c.Title, c)));
		}

		#endregion Methods
	}
}
