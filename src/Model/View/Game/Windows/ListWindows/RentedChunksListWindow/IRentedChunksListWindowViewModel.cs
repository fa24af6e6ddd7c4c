/*
 * List-window model for rented chunks that exposes their total daily rent, a reference point for
 * the list and a friend-sharing flag.
 */
namespace Planet.Model.View.Game.Windows.ListWindows.RentedChunksListWindow
{
    using Planet.Tools.Map;

    public interface IRentedChunksListWindowViewModel : IListWindowViewModel
    {
        long TotalDailyRentPrice { get; }

        void UpdateItemList();

        void SetReferencePoint(Vector2i referencePoint);

        bool IsSharingChunksWithFriends { get; set; }
    }
}
