/*
 * Shows a minimap window where the player picks chunks to rent around a central chunk. Init
 * centres an orthographic camera on that chunk, sizes it from the look radius and places the
 * player arrow. It then destroys the old chunk buttons and, through a delayed action, builds a
 * square grid of new ones from the map. Selection lives both in each button's Selected flag and in
 * SelectedChunks: RefreshSelectedChunks rebuilds the list from the buttons, and
 * UpdateRentPriceLegend recomputes count, total price, colours and the rent button from that list.
 * Clicks and long presses are re-raised as the window's own events, which Release clears before
 * handing the chunk buttons back for release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Controller;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.RentChunkView
{

    public class RentChunkWindowView : InteractableView, IRentChunkWindowView
    {
        /// <summary>
        /// Local camera height before scaling; SetMinimapCameraPosition divides it by the root's Y
        /// scale.
        /// </summary>
        private const float MinimapCameraHeight = 300;

        [Specify("Legend/Available")]
        private readonly UILabel _availableLabel;

        [Specify("BackButton")]
        private readonly UIButtonAdv _backButton;

        [Specify("Buttons")]
        private readonly GameObject _buttonsContainer;

        [Specify("Camera")]
        private readonly Transform _cameraTransform;

        [Specify("ChunkListButton")]
        private readonly UIButtonAdv _chunkListButton;

        [Specify("RentLegend/Count")]
        private readonly UILabel _chunksCountLabel;

        [Specify("RentLegend/Price")]
        private readonly UILabel _chunksPriceLabel;

        [Specify("Legend")]
        private readonly UIWidget _legendWidget;

        [Specify("Legend/LongPressTip")]
        private readonly UILabel _longPressLabel;

        [Specify("Legend/NotRentable")]
        private readonly GameObject _notRentableGameObject;

        [Specify("Legend/NotRentable")]
        private readonly UILabel _notRentableLabel;

        [Specify("Legend/RentByOther")]
        private readonly UILabel _occupiedLabel;

        [Specify("PlayerArrow")]
        private readonly UISprite _playerArrow;

        [Specify("RentButton")]
        private readonly UIButtonAdv _rentButton;

        [Specify("RentButton/Label")]
        private readonly UILabel _rentLabel;

        [Specify("Legend/Selected")]
        private readonly UILabel _selectedLabel;

        [Specify("Legend/Spawn")]
        private readonly UILabel _spawnLabel;

        [Specify("Title/Label")]
        private readonly UILabel _title;

        [Specify("Title/Background")]
        private readonly UIWidget _titleWidget;

        [Specify("RentLegend/YouHave")]
        private readonly UILabel _youHaveLabel;

        [Specify("Legend/RentByMe")]
        private readonly UILabel _yourChunkLabel;
        
        [Specify("Legend/BonusChunk")]
        private UILabel _bonusChunkLabel;

        private readonly IDelayedStartLauncher _delayedStartLauncher;

        /// <summary>
        /// Gives the on-screen size of one chunk button per look radius, and also the step between
        /// neighbouring buttons in GetScreenPosition. Only radii 2 to 6 are keys, so any other
        /// radius throws KeyNotFoundException in Init and DisplayChunkButtons. A wider radius gets
        /// smaller buttons so the (2r+1)-wide grid fits: radius 6 gives 13 buttons of 30 across,
        /// radius 2 gives 5 of 78.
        /// </summary>
        private readonly Dictionary<int, float> _lookRadiusToButtonSize = new Dictionary<int, float>
        {
            {
                6, 30
            },
            {
                5, 36
            },
            {
                4, 43
            },
            {
                3, 56
            },
            {
                2, 78
            },
        };

        /// <summary>
        /// Orthographic size of the minimap camera per look radius, with the same 2 to 6 keys as
        /// the button sizes; a wider radius zooms out.
        /// </summary>
        private readonly Dictionary<int, int> _lookRadiusToCameraSize = new Dictionary<int, int>
        {
            {
                6, 130
            },
            {
                5, 110
            },
            {
                4, 90
            },
            {
                3, 70
            },
            {
                2, 50
            },
        };

        private readonly IMap _map;

        /// <summary>
        /// UI root scale captured once; SetMinimapCameraPosition divides world coordinates by it to
        /// get the camera's local position.
        /// </summary>
        private readonly Vector3 _scale;

        private IGenericFactory<IChunkButton> _chunkButtonFactory;

        /// <summary>
        /// Buttons keyed by chunk position, so at most one button per chunk. Release sets this to
        /// null, so calling Init afterwards would dereference null.
        /// </summary>
        private Dictionary<Vector2i, IChunkButton> _chunkButtons = new Dictionary<Vector2i, IChunkButton>();

        /// <summary>
        /// Upper limit on selected chunks, set on each Init and checked when a chunk button is
        /// clicked.
        /// </summary>
        private int _maxChunksPerRentAction;

        /// <summary>
        /// Chunk the camera is centred on; all button and arrow positions are offsets from it.
        /// </summary>
        private Vector2i _minimapCameraChunkPosition;

        public RentChunkWindowView(
            [Resource("Prefabs/View/Game/RentChunk", ScenePath = "UI Root/Game/HUD")]
            TestableGameObject obj,
            IUIRootInheritor rootInheritor,
            IGenericFactory<IChunkButton> chunkButtonFactory,
            IDelayedStartLauncher delayedStartLauncher,
            IMap map,
            ILocalizationService localizationService) : base (obj, localizationService)
        {
            _map = map;

            _scale = rootInheritor.Transform.localScale;

            _backButton.Clicked += OnEscapePressed;
            _rentButton.Clicked += OnRentButtonClicked;
            _chunkListButton.Clicked += OnChunkListButtonClicked;

            _titleWidget.SetAnchor(rootInheritor.Transform);
            _legendWidget.SetAnchor(rootInheritor.Transform);

            _chunkButtonFactory = chunkButtonFactory;

            // Created here rather than in Init, so a later Init with restoreSelectedChunks can
            // keep chunks chosen in an earlier session.
            SelectedChunks = new List<IChunk>();

            _backButton.Background.SetAnchor(rootInheritor.Transform);
            _rentButton.Background.SetAnchor(rootInheritor.Transform);
            _chunkListButton.Background.SetAnchor(rootInheritor.Transform);

            _delayedStartLauncher = delayedStartLauncher;
        }

        public event Action ChunkListButtonClicked;

        public event Action RentButtonClicked;

        public event Action<Vector2i> TeleportToChunk;

        public event Action<ChunkRentStatus> UnavailableChunkClicked;

        public List<IChunk> SelectedChunks { get; set; }

        /// <summary>
        /// Clears subscribers of all four events and unhooks the three button handlers before the
        /// base release. It then appends every chunk button to the base result so the caller
        /// releases them too, and drops the dictionary.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            RentButtonClicked = null;
            ChunkListButtonClicked = null;
            UnavailableChunkClicked = null;
            TeleportToChunk = null;

            _backButton.Clicked -= OnEscapePressed;
            _rentButton.Clicked -= OnRentButtonClicked;
            _chunkListButton.Clicked -= OnChunkListButtonClicked;

            _chunkButtonFactory = null;

            var result = base.Release();

            foreach (var chunkButton in _chunkButtons)
            {
                result.Add(chunkButton.Value);
            }

            _chunkButtons.Clear();
            _chunkButtons = null;

            return result;
        }

        /// <summary>
        /// Order matters here: the camera chunk must be set before the arrow's position is
        /// computed, because GetScreenPosition measures from it. Old buttons are destroyed right
        /// away, but new ones appear only when the delayed action runs, so for that interval the
        /// grid is empty. With restoreSelectedChunks true the list is kept, and matching new
        /// buttons are re-selected when built.
        /// </summary>
        public void Init(Vector2i centralChunkPosition, int chunkletLookRadius, Vector2i playerChunkPosition,
                           float playerRotation, bool restoreSelectedChunks, int maxChunksPerRentAction)
        {
            _maxChunksPerRentAction = maxChunksPerRentAction;
            if (!restoreSelectedChunks)
            {
                SelectedChunks.Clear();
            }
            SetMinimapCameraPosition(centralChunkPosition);
            _cameraTransform.GetComponent<Camera>().orthographicSize = _lookRadiusToCameraSize[chunkletLookRadius];
            // Mirrors the player heading for the UI: a rotation of 90 becomes a Z rotation of 270.
            _playerArrow.transform.rotation = Quaternion.Euler(0, 0, 360 - playerRotation);
            _playerArrow.transform.localPosition = GetScreenPosition(chunkletLookRadius, playerChunkPosition);

            foreach (var chunkButton in _chunkButtons.Values)
            {
                chunkButton.Obj.Destroy();
            }

            _chunkButtons.Clear();

            _delayedStartLauncher.PerformAction(() =>
            {
                DisplayChunkButtons(chunkletLookRadius, restoreSelectedChunks);
            }, 10);

            // Runs before the delayed build, so it reflects SelectedChunks as it stands, not the
            // new buttons.
            UpdateRentButtonStatus();
        }

        /// <summary>
        /// Copies the chunk's current status onto its button; chunks outside the displayed grid are
        /// ignored.
        /// </summary>
        public void SetChunkRentable(IChunk chunk)
        {
            if (_chunkButtons.ContainsKey(chunk.Position))
            {
                _chunkButtons[chunk.Position].Rentability = chunk.RentStatus;
            }
        }

        /// <summary>
        /// A reset clears only the list, not the buttons' Selected flags. The total is the sum of
        /// DailyRentPrice over the list. The price is white when zero, red and insufficient when
        /// above the coins, otherwise green. Example: chunks at 40 and 70 with 100 coins give 110,
        /// which is red and marks funds insufficient.
        /// </summary>
        public void UpdateRentPriceLegend(long coinsAmount, bool reset = false)
        {
            if (reset)
            {
                SelectedChunks.Clear();
            }

            _chunksCountLabel.text = string.Format(LangResources.ChunkRent.ChunksCount, SelectedChunks.Count);

            _youHaveLabel.text = string.Format(LangResources.ChunkRent.YouHave, coinsAmount);

            var chunksPrice = SelectedChunks.Sum(x => x.DailyRentPrice);

            _chunksPriceLabel.text = string.Format(LangResources.ChunkRent.ChunksPrice, chunksPrice);

            var chunksPriceLabelColor = Color.green;

            var isInsufficient = false;
            if (chunksPrice == 0)
            {
                chunksPriceLabelColor = Color.white;
            }
            else if (chunksPrice > coinsAmount)
            {
                chunksPriceLabelColor = Color.red;
                isInsufficient = true;
            }

            _chunksPriceLabel.color = chunksPriceLabelColor;

            ProcessInsufficientFunds(isInsufficient);

            UpdateRentButtonStatus();
        }

        public void SetChunksListButtonActive(bool isActive)
        {
            // Inverted: passing true leaves the button out of the selected state, which
            // OnChunkListButtonClicked treats as blocking.
            _chunkListButton.SetSelectedState(!isActive);
        }

        /// <summary>
        /// The limit check reads SelectedChunks from before this click, since the list is rebuilt
        /// only afterwards. Example: with a maximum of 3 and three chunks listed, clicking a fourth
        /// forces it unselected, so the rebuilt list still holds three. UnavailableChunkClicked is
        /// raised on every click with the button's rentability, whatever it is.
        /// </summary>
        private void ChunkButtonOnClicked(IChunkButton chunkButton)
        {
            if (SelectedChunks.Count >= _maxChunksPerRentAction)
            {
                chunkButton.Selected = false;
            }

            UpdateRentButtonStatus();

            RefreshSelectedChunks();

            OnUnavailableChunkClicked(chunkButton.Rentability);
        }

        private void UpdateRentButtonStatus()
        {
            // The selected state is used as the disabled look: an empty selection puts the rent
            // button in it, and OnRentButtonClicked then ignores clicks.
            _rentButton.SetSelectedState(SelectedChunks.Count == 0);
        }

        private void ChunkButtonOnLongPressed(Vector2i chunkPosition)
        {
            TeleportToChunk?.Invoke(chunkPosition);
        }

        private void OnChunkListButtonClicked()
        {
            if (_chunkListButton.IsSelected)
            {
                return;
            }

            ChunkListButtonClicked?.Invoke();
        }

        protected virtual void OnRentButtonClicked()
        {
            // Rebuilt before the check so RentButtonClicked handlers read the current selection.
            RefreshSelectedChunks();

            if (_rentButton.IsSelected)
            {
                return;
            }

            RentButtonClicked?.Invoke();
        }

        protected virtual void OnUnavailableChunkClicked(ChunkRentStatus chunkRentStatus)
        {
            UnavailableChunkClicked?.Invoke(chunkRentStatus);
        }

        protected override void UpdateLocalization()
        {
            _title.text = LangResources.ChunkRent.RentChunk;
            _rentLabel.text = LangResources.ChunkRent.Rent;
            _availableLabel.text = LangResources.ChunkRent.Available;
            _selectedLabel.text = LangResources.ChunkRent.Selected;
            _yourChunkLabel.text = LangResources.ChunkRent.YourChunk;
            _bonusChunkLabel.text = LangResources.ChunkRent.BonusChunk;
            _occupiedLabel.text = LangResources.ChunkRent.Occupied;
            _spawnLabel.text = LangResources.ChunkRent.SpawnChunk;
            _notRentableLabel.text = LangResources.ChunkRent.NotRentableChunk;
            _chunkListButton.Label.text = LangResources.ChunkRent.ChunkList;
            _longPressLabel.text = LangResources.ChunkRent.LongPressTip;
        }

        /// <summary>
        /// Builds (2r+1)² buttons around the camera chunk; radius 3 gives 49. Stub chunks are shown
        /// as NonRentable whatever their status. The non-rentable legend entry is shown only if at
        /// least one button is NonRentable; once one is found, the check is skipped for the rest.
        /// </summary>
        private void DisplayChunkButtons(int radius, bool restoreSelectedChunks)
        {
            var nonRentableChunkAvailable = false;

            SLogger.Log(SLogger.LogComponents.GUI, () => "DisplayChunkButtons with radius: " + radius);

            var buttonsRoot = new UnityTransform(_buttonsContainer);
            for (var x = _minimapCameraChunkPosition.X - radius; x <= _minimapCameraChunkPosition.X + radius; x++)
            {
                for (var z = _minimapCameraChunkPosition.Z - radius; z <= _minimapCameraChunkPosition.Z + radius; z++)
                {
                    var chunkPosition = new Vector2i(x, z);
                    var chunk = _map.GetChunk(chunkPosition);

                    var chunkButton = _chunkButtonFactory.Create();
                    chunkButton.Initialize(buttonsRoot, chunkPosition, GetScreenPosition(radius, chunkPosition), _lookRadiusToButtonSize[radius]);

                    if (chunk.IsStub)
                    {
                        chunkButton.Rentability = ChunkRentStatus.NonRentable;
                    }
                    else
                    {
                        chunkButton.Rentability = chunk.RentStatus;
                    }
                    

                    // Matches by the list's equality on IChunk, comparing the chunk returned by
                    // _map.GetChunk with those stored earlier.
                    if (restoreSelectedChunks && SelectedChunks.Contains(chunk))
                    {
                        chunkButton.Selected = true;
                    }

                    // Handlers are attached to each new button; Init destroys old buttons rather
                    // than unhooking them.
                    chunkButton.Clicked += ChunkButtonOnClicked;
                    chunkButton.LongPressed += ChunkButtonOnLongPressed;

                    _chunkButtons[chunkPosition] = chunkButton;

                    if (nonRentableChunkAvailable)
                    {
                        continue;
                    }

                    nonRentableChunkAvailable = chunkButton.Rentability == ChunkRentStatus.NonRentable;
                }
            }

            _notRentableGameObject.SetActive(nonRentableChunkAvailable);
        }

        /// <summary>
        /// Offset from the camera chunk times the button size, with map Z going to screen Y.
        /// Example: radius 4 (size 43), camera at (10,10) and chunk (12,9) give (86, -43, 0).
        /// </summary>
        private Vector3 GetScreenPosition(int chunkletLookRadius, Vector2i currentChunkPosition)
        {
            return new Vector3((currentChunkPosition.X - _minimapCameraChunkPosition.X) * _lookRadiusToButtonSize[chunkletLookRadius],
                (currentChunkPosition.Z - _minimapCameraChunkPosition.Z) * _lookRadiusToButtonSize[chunkletLookRadius]);
        }

        private void ProcessInsufficientFunds(bool isInsufficient)
        {
            // When the store is enabled, the label, colour and collider are left as they are, so
            // the rent button stays clickable even with insufficient coins.
            if (PlatformDependentConstants.StoreEnabled)
            {
                return;
            }

            _rentLabel.text = isInsufficient ? LangResources.ChunkRent.NotEnoughCoins : LangResources.ChunkRent.Rent;
            _rentButton.BackgroundSprite.color = isInsufficient ? Color.grey : Color.white;
            // Disabling the collider stops the button from receiving clicks at all, beyond the
            // grey look.
            _rentButton.GetComponent<Collider>().enabled = !isInsufficient;
        }

        /// <summary>
        /// Rebuilds the list from the buttons' Selected flags; the Contains guard prevents
        /// duplicates. Chunks chosen earlier that have no button in the current grid are dropped.
        /// </summary>
        private void RefreshSelectedChunks()
        {
            SelectedChunks.Clear();

            foreach (var chunkPosition in _chunkButtons.Keys)
            {
                if (_chunkButtons[chunkPosition].Selected)
                {
                    var chunk = _map.GetChunk(chunkPosition);
                    if (!SelectedChunks.Contains(chunk))
                    {
                        SelectedChunks.Add(chunk);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the chunk origin to world space, scales it into the root's local space and adds
        /// half of 16 scaled units on X and Z. Example: scale 0.5 and world X 32 give 32/0.5 +
        /// 16/(2×0.5) = 80.
        /// </summary>
        private void SetMinimapCameraPosition(Vector2i chunkPosition)
        {
            _minimapCameraChunkPosition = chunkPosition;
            var realPosition = Chunk.ToWorldPosition(chunkPosition, Vector3i.Zero);
            _cameraTransform.localPosition = new Vector3(realPosition.X / _scale.x + 16f / (2.0f * _scale.x),
                MinimapCameraHeight / _scale.y,
                realPosition.Z / _scale.z + 16f / (2.0f * _scale.z));
        }
    }
}
