/*
 * Builds the friends-list rows from a dictionary of users keyed by id, sorted and filtered by the
 * current Filter, and caches them until Reset. Initialize stores the dictionary and sets Filter,
 * whose setter clears the cache. Update refreshes a known user's record and also clears the cache.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Model.View.Game.Windows.ListWindows;
using Planet.Tools;
using protocol;

namespace Planet.Model.View.Friendship
{
    internal class FriendshipItemsListViewModel : IFriendshipItemsListViewModel
    {
        private IDictionary<long, UserInfo> _dictionary;

        private List<Couple<string, object>> _items;

        public FriendshipItemsListViewModel()
        {
            SearchText = string.Empty;
        }

        private FriendshipFilter _filter = FriendshipFilter.Default;

        public FriendshipFilter Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                Reset();
            }
        }

        public string SearchText { get; set; }

        public UserInfo SelectedUser { get; set; }

        public List<Couple<string, object>> Items
        {
            get
            {
                // Items stays null until Initialize supplies a dictionary, so callers can get null
                // before then.
                if (_items == null && _dictionary != null)
                {
                    _items = new List<Couple<string, object>>(_dictionary.Count);
                    var userInfos = _dictionary.Values;
                    // Each key orders true before false: pending users first, then online, then
                    // approved, then by nickname. Example: pending offline Zed, approved online
                    // Bob, online Amy with no status and approved offline Cal are listed as Zed,
                    // Bob, Amy, Cal.
                    var orderedEnumerable = from i in userInfos
                        orderby i.Status == FriendshipStatus.Pending descending, i.IsOnline descending,
                            i.Status == FriendshipStatus.Approved descending, i.Nickname ascending
                        select i;

                    foreach (var info in orderedEnumerable)
                    {
                        // HasFlag requires every view flag of Filter to be set on the user; the
                        // search flags only say where the list came from.
                        if (info.Filter.HasFlag(this.Filter & FriendshipFilter.ViewFilters))
                            _items.Add(new Couple<string, object>(info.Nickname, info));
                    }

                    // In a local search, an extra last row labelled with the global-search text
                    // holds a placeholder user with id -1 and no friendship status.
                    if (this._filter.HasFlag(FriendshipFilter.LocalSearch))
                    {
                        _items.Add(new Couple<string, object>(LangResources.Friendship.GlobalSearch,
                            new UserInfo(new pUserInfo {id = -1}, FriendshipStatus.None)));
                    }
                }

                return _items;
            }
        }

        public void Initialize(IDictionary<long, UserInfo> dictionary, FriendshipFilter filter)
        {
            _dictionary = dictionary;
            Filter = filter;
        }

        public void Update(pUserInfo info)
        {
            var id = info.id;
            // Requires Initialize to have run first; an id missing from the dictionary is logged
            // and leaves the cache as it is.
            if (_dictionary.ContainsKey(id))
            {
                _dictionary[id].Update(info);
                Reset();
            }
            else
                SLogger.LogError(SLogger.LogComponents.Friendship, string.Format("Missing user with id: {0}", id));
        }

        public bool IsValid(object value)
        {
            return true;
        }

        public void Reset()
        {
            _items = null;
        }
    }
}
