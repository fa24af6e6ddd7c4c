/*
 * Runs the rooms window: lists of rooms by game mode and audience, plus the player's own rooms,
 * which can be created, edited, deleted or joined. Changing the window state sets the game-mode
 * filter and asks the server for room lists. Each list arrives through the RoomList event, is
 * filtered, stored in the view model for its filter and pushed to the view. Create, edit and
 * delete requests hook one-shot success and failure handlers, and a success returns the window to
 * the own-maps state, which requests the own list again. Closing raises Closed with a room or
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.View.Friendship;
using Planet.Model.View.OwnedRooms;
using Planet.Service.Friendship;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Controller.Shared.AdsTools;
using Planet.View;
using Planet.View.Factory;
using Planet.View.OwnedRooms;
using Uniject;
using protocol;

namespace Planet.Controller.OwnedRooms
{
    public class OwnedRoomsController : OffsettableViewController, IOwnedRoomsController
    {
        public OwnedRoomsController(IViewStack viewStack, IAdsToolsController adsToolsController,
            IOwnedRoomsView view, IProcessEventService processEventService, IProcessActionService processActionService, IFriendshipService friendshipService, IWindowsService windowsService,
            IToolsService toolsService, IGenericFactory<IOwnedRoomsItemsListViewModel> ownedRoomsItemsListViewModelFactory, IPoolableFactory<ITemplateListItem> templateListItemFactory)
            : base(viewStack, adsToolsController, view)
        {
            _view = view;
            _processEventService = processEventService;
            _processActionService = processActionService;
            _friendshipService = friendshipService;
            _windowsService = windowsService;
            _toolsService = toolsService;

            _ownedRoomListModels = new Dictionary<OwnedRoomsFilter, IOwnedRoomsItemsListViewModel>();

            // There is one list model per OwnedRoomsFilter value, so every filter the RoomList
            // handler casts to finds its model.
            foreach (OwnedRoomsFilter ownedRoomsFilter in Enum.GetValues(typeof (OwnedRoomsFilter)))
            {
                _ownedRoomListModels.Add(ownedRoomsFilter, ownedRoomsItemsListViewModelFactory.Create());
            }

            _processEventService.RoomList += ProcessEventServiceOnRoomList;

            _view.StateSet += ViewOnStateSet;

            _view.ItemClicked += ViewOnItemClicked;

            _view.OwnMapsPartialView.CreateButtonClicked += OwnMapsPartialViewOnCreateButtonClicked;

            _view.CreateOwnedRoomPartialView.Saved += CreateOwnedRoomPartialViewOnSaved;

            // The create/edit form gets one template item for each configured map template id.
            foreach (int templateId in toolsService.SetupProtocolSettings.MapTemplateIds)
            {
                ITemplateListItem templateListItem = templateListItemFactory.Create();
                _view.CreateOwnedRoomPartialView.SetTemplateItem(templateId, templateListItem);
            }
        }

        public event Action<pRoom> Closed;

        private readonly IFriendshipService _friendshipService;

        private readonly Dictionary<OwnedRoomsFilter, IOwnedRoomsItemsListViewModel> _ownedRoomListModels;
        private readonly IProcessActionService _processActionService;
        private readonly IProcessEventService _processEventService;
        private readonly IToolsService _toolsService;
        private readonly IOwnedRoomsView _view;
        private readonly IWindowsService _windowsService;

        private pGameMode _currentGameTypeFilter;
        private bool _isEditing;
        private pRoom _selectedRoom;

        public void Show()
        {
            // The window opens in the Survival state; SetState also requests that state's room
            // lists.
            ShowView(false);
            SetState(OwnedRoomWindowState.Survival);
            _view.Show();
        }

        private void CreateEditRoomSucceeded(pMessage.Type actionType)
        {
            // ActionSucceeded also fires for other actions. Only a create or edit result ends this
            // wait and unhooks both handlers.
            if (actionType != pMessage.Type.CREATE_ROOM && actionType != pMessage.Type.EDIT_ROOM)
            {
                return;
            }

            _processEventService.ActionSucceeded -= CreateEditRoomSucceeded;
            _processEventService.ActionFailed -= RoomActionFailed;

            SetState(OwnedRoomWindowState.OwnMaps);
        }

        private void CreateOwnedRoomPartialViewOnSaved(pRoom pRoom)
        {
            // _isEditing was set by the control that opened the form: the Edit item action sets it
            // and the create button clears it.
            if (_isEditing)
            {
                _processActionService.EditRoomAction(pRoom);
            }
            else
            {
                _processActionService.CreateRoomAction(pRoom);
            }
            // The handlers are hooked for each request, and each one removes itself on the
            // matching result or on any failure.
            _processEventService.ActionSucceeded += CreateEditRoomSucceeded;
            _processEventService.ActionFailed += RoomActionFailed;
        }

        private void DeleteRoomDialogWindowControllerOnClosed(WindowButtonType windowButtonType)
        {
            // The dialog handler removes itself first, so each answer to a delete dialog is
            // handled once.
            _windowsService.DialogWindowController.Closed -= DeleteRoomDialogWindowControllerOnClosed;

            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    // _selectedRoom was stored by the Delete item click that opened this dialog.
                    _processActionService.DeleteRoomAction(_selectedRoom.id);
                    _processEventService.ActionFailed += RoomActionFailed;
                    _processEventService.ActionSucceeded += DeleteRoomSucceeded;

                    break;

                case WindowButtonType.Negative:
                    break;

                default:
                    // Any other button is logged, not thrown, and nothing is deleted.
                    SLogger.LogException(new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null));
                    break;
            }
        }

        private void DeleteRoomSucceeded(pMessage.Type actionType)
        {
            if (actionType != pMessage.Type.DELETE_ROOM)
            {
                return;
            }

            _processEventService.ActionSucceeded -= DeleteRoomSucceeded;
            _processEventService.ActionFailed -= RoomActionFailed;

            SetState(OwnedRoomWindowState.OwnMaps);
        }

        private void OwnMapsPartialViewOnCreateButtonClicked()
        {
            _isEditing = false;

            // A new room starts from a random configured template, open to everyone to join,
            // editable by friends, and in survival mode.
            var pRoom = new pRoom {template_id = _toolsService.SetupProtocolSettings.MapTemplateIds.GetRandomItem(), join_privilege = pMapPrivilege.EVERYONE, edit_privilege = pMapPrivilege.FRIENDS, game_mode = pGameMode.SURVIVAL_C_GM};
            _view.ShowCreateRoomWindow(pRoom, _isEditing);
        }

        private void ProcessEventServiceOnRoomList(pRoomListType pRoomListType, List<pRoom> rooms)
        {
            SLogger.Log(SLogger.LogComponents.OwnedRooms, () => string.Format("ProcessEventServiceOnRoomList [pRoomListType : {0}; rooms.Count {1}]", pRoomListType, rooms.Count));
            // The cast relies on OwnedRoomsFilter and pRoomListType having the same underlying
            // values, because the result is used as the dictionary key below.
            OwnedRoomsFilter ownedRoomsFilter = (OwnedRoomsFilter)pRoomListType;

            pMapPrivilege pMapPrivilege;

            // The list type decides the privilege each room in it is shown with: own rooms as
            // owner, own-friends rooms as friends, and the rest as everyone. An unknown type
            // throws.
            switch (pRoomListType)
            {
                case pRoomListType.TYPE_OWN:
                    pMapPrivilege = pMapPrivilege.OWNER;
                    break;

                case pRoomListType.TYPE_OWN_FRIENDS:
                    pMapPrivilege = pMapPrivilege.FRIENDS;
                    break;

                case pRoomListType.TYPE_PUBLIC:
                case pRoomListType.TYPE_FRIENDS:
                case pRoomListType.TYPE_ALL:
                    pMapPrivilege = pMapPrivilege.EVERYONE;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("pRoomListType", pRoomListType, null);
            }

            // Only the own list skips the game-mode filter. For example, in the Creative state a
            // TYPE_ALL list keeps only its CREATIVE_GM rooms, while TYPE_OWN keeps all of its
            // rooms.
            List<Room> filteredRooms = FilterByGameMode(rooms, pMapPrivilege, pRoomListType == pRoomListType.TYPE_OWN);
            _ownedRoomListModels[ownedRoomsFilter].SetItems(filteredRooms, ownedRoomsFilter);
            SetListsContent(ownedRoomsFilter);
        }

        private void RoomActionFailed(ActionError actionError, pMessage.Type type)
        {
            // Any ActionFailed event drops every pending room handler, whichever action failed.
            _processEventService.ActionSucceeded -= CreateEditRoomSucceeded;
            _processEventService.ActionFailed -= RoomActionFailed;
            _processEventService.ActionSucceeded -= DeleteRoomSucceeded;
            // Only room-limit and room-name errors show a message; other errors end the wait
            // silently.
            switch (actionError)
            {
                case ActionError.ROOM_LIMIT_EXCEEDED:
                    _windowsService.MessageWindowController.ShowRoomLimitExceededMessage();
                    break;

                case ActionError.INVALID_ROOM_NAME:
                case ActionError.BAD_ROOM_NAME:
                    _windowsService.MessageWindowController.ShowInvalidRoomNameMessage();
                    break;
            }
        }

        private void ViewOnItemClicked(pRoom room, OwnedRoomsAction ownedRoomsAction)
        {
            // A room with id 0 is logged and reported, and the click is dropped without changing
            // the selection.
            if (room.id == 0)
            {
                var message = string.Format("room.id: {0} for pGameMode: {1}", room.id, room.game_mode);
                SLogger.LogError(message);
                ProblemReportSender.SendReportAProblem(message);
                return;
            }
            _selectedRoom = room;

            switch (ownedRoomsAction)
            {
                case OwnedRoomsAction.Join:
                    // Joining closes the window, which raises Closed with this room.
                    Close();
                    break;
                case OwnedRoomsAction.Edit:
                    _isEditing = true;
                    _view.ShowCreateRoomWindow(_selectedRoom, _isEditing);
                    break;
                case OwnedRoomsAction.Delete:
                    _windowsService.DialogWindowController.ShowDeleteOwnedRoomDialog();
                    _windowsService.DialogWindowController.Closed += DeleteRoomDialogWindowControllerOnClosed;
                    break;

                default:
                    SLogger.LogException(new ArgumentOutOfRangeException("ownedRoomsAction", ownedRoomsAction, null));
                    break;
            }
        }

        private void ViewOnStateSet(OwnedRoomWindowState state)
        {
            // States set from the view request their lists here; SetState requests them directly.
            RequestRooms(state);
        }

        public override void Close(bool forcibly = false)
        {
            // A forced close drops all Closed subscribers without raising the event. A normal
            // close raises it with the last clicked room, or null if no room was clicked since the
            // last close or escape.
            if (forcibly)
            {
                Closed = null;
            }
            else
            {
                OnClosed(_selectedRoom);
            }
            _selectedRoom = null;
            base.Close(forcibly);
        }

        protected override void OnEscapePressed()
        {
            // Clearing the selection first means a close that follows the escape reports no room.
            _selectedRoom = null;
            base.OnEscapePressed();
        }

        private List<Room> FilterByGameMode(IEnumerable<pRoom> rooms, pMapPrivilege filter, bool isOwn)
        {
            return rooms.Where(r => r.game_mode == _currentGameTypeFilter || isOwn).Select(r => new Room(r, filter, isOwn)).ToList();
        }

        private void OnClosed(pRoom room)
        {
            Action<pRoom> handler = Closed;
            if (handler != null)
            {
                handler(room);
            }
        }

        private void RequestRoomLists()
        {
            var friendCount = _friendshipService.AllUsers.Values.Count((UserInfo u) => u.Status == FriendshipStatus.Approved);
            _view.SetListsState(friendCount > 0);

            // Only friends with Approved status count. With at least one, the first list requested
            // is the own-friends list, otherwise the public list. The friends and all lists are
            // requested in both cases.
            if (friendCount > 0)
            {
                _processActionService.ListRoomsRequestAction(pRoomListType.TYPE_OWN_FRIENDS);
            }
            else
            {
                _processActionService.ListRoomsRequestAction(pRoomListType.TYPE_PUBLIC);
            }
            _processActionService.ListRoomsRequestAction(pRoomListType.TYPE_FRIENDS);

            _processActionService.ListRoomsRequestAction(pRoomListType.TYPE_ALL);

        }

        private void RequestRooms(OwnedRoomWindowState state)
        {
            switch (state)
            {
                case OwnedRoomWindowState.Creative:
                    // The filter is set before the request so that the replies are filtered by the
                    // new mode.
                    _currentGameTypeFilter = pGameMode.CREATIVE_GM;
                    RequestRoomLists();
                    break;

                case OwnedRoomWindowState.Survival:
                    _currentGameTypeFilter = pGameMode.SURVIVAL_C_GM;
                    RequestRoomLists();
                    break;

                case OwnedRoomWindowState.OwnMaps:
                    // Own maps need only the own list, which is shown without the game-mode
                    // filter.
                    _processActionService.ListRoomsRequestAction(pRoomListType.TYPE_OWN);
                    _view.ShowOwnMapsPartial();
                    break;

                default:
                    SLogger.LogException(new ArgumentOutOfRangeException("state", state, null));
                    break;
            }
        }

        private void SetListsContent(OwnedRoomsFilter filter)
        {
            _view.SetListsContent(_ownedRoomListModels[filter], filter);
        }

        private void SetState(OwnedRoomWindowState state)
        {
            _view.SetState(state);
            RequestRooms(state);
        }
    }
}
