/*
 * Base for the HUD panel that shows the facing direction, chunk X and Z coordinates and, in debug
 * builds only, the exact world and local position. Subclasses set the widget's anchors in their
 * constructors and expose them through OriginalAnchors, which SetOffset uses to move the panel
 * down by a number of pixels. Update rewrites the labels and shrinks their font when a number gets
 * long.
 */
using System.Globalization;
using Planet.Enums;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.HUD.Position
{
    internal abstract class PositionInfoView : WidgetView, IPositionInfoView
    {
        [Specify("Position/LabelX")]
        private UILabel _chunkLabelX;
        [Specify("Position/LabelZ")]
        private UILabel _chunkLabelZ;
        [Specify("Direction/Label")]
        private UILabel _directionLabel;
        [Specify("Position/Separator")]
        private UILabel _separator;
        [Specify("Position/Frame")]
        protected UISprite PositionFrame;
        [Specify("PositionLabel")]
        protected UILabel PositionLabel;
        [Specify("Privilege")]
        protected UILabel PrivilegeLabel;

        /// <summary>
        /// Anchors captured by the subclass; SetOffset always starts from these, so repeated calls
        /// do not add up.
        /// </summary>
        protected abstract AnchorAbsolute OriginalAnchors { get; }

        
        protected PositionInfoView(
            TestableGameObject obj, 
            IUIRootInheritor uiRootInheritor, 
            ILocalizationService localizationService) : base(obj, localizationService)
        {
            Widget.SetAnchor(uiRootInheritor.Transform);
            // Outside debug builds the exact position label is hidden, and
            // UpdateLocalAndWorldPosition does nothing.
            if (!Debug.isDebugBuild)
            {
                PositionLabel.gameObject.SetActive(false);
            }
        }
        
        public void EnablePrivilegeLabel(bool isPrivilege)
        {
            PrivilegeLabel.enabled = isPrivilege;
        }
        
        public void SetOffset(int pixels)
        {
            // Values are left, right, bottom, top, and only bottom and top move, e.g. bottom -36
            // and top 0 with 10 pixels become -46 and -10.
            Widget.SetUnifiedAnchor(OriginalAnchors.Target, new[] { OriginalAnchors.LeftAbsolute, OriginalAnchors.RightAbsolute, OriginalAnchors.BottomAbsolute - pixels, OriginalAnchors.TopAbsolute - pixels });
            Widget.onChange += WidgetOnChange;
        }

        public void Update(CardinalDirections direction, Vector2i chunkPosition)
        {
            var directionText = string.Empty;

            switch (direction)
            {
                case CardinalDirections.North:
                    directionText = LangResources.Game.North;
                    break;
                case CardinalDirections.South:
                    directionText = LangResources.Game.South;
                    break;
                case CardinalDirections.East:
                    directionText = LangResources.Game.East;
                    break;
                case CardinalDirections.West:
                    directionText = LangResources.Game.West;
                    break;
                // An unmapped direction leaves the label empty and logs an error.
                default:
                    SLogger.LogError(SLogger.LogComponents.GUI, string.Format("Missing localization for enum member: {0}", direction));
                    break;
            }
            _directionLabel.text = directionText;

            // Invariant culture keeps digits and the minus sign the same in every locale.
            _chunkLabelX.text = chunkPosition.X.ToString(CultureInfo.InvariantCulture);
            _chunkLabelZ.text = chunkPosition.Z.ToString(CultureInfo.InvariantCulture);

            // More than two characters, e.g. 123 or -12, switches X to right and Z to left
            // alignment.
            _chunkLabelX.alignment = _chunkLabelX.text.Length > 2? NGUIText.Alignment.Right: NGUIText.Alignment.Automatic;
            _chunkLabelZ.alignment = _chunkLabelZ.text.Length > 2 ? NGUIText.Alignment.Left : NGUIText.Alignment.Automatic;
            
            // Four or more characters in either label, e.g. 1000 or -100, drops all three labels
            // from size 30 to 24.
            var biggerNumber = _chunkLabelX.text.Length > 3 || _chunkLabelZ.text.Length > 3;
            _separator.fontSize = _chunkLabelZ.fontSize = _chunkLabelX.fontSize = biggerNumber ? 24 : 30;
        }
        
        public void UpdateHudColors(Color hudColor)
        {
            PositionFrame.color = hudColor;
        }

        public void UpdateLocalAndWorldPosition(Vector3i localPosition, Vector3i worldPosition)
        {
            if (!Debug.isDebugBuild)
            {
                return;
            }
            // Shows world coordinates first and local ones in parentheses, e.g. 10, 64, -5 (10,
            // 64, 11).
            PositionLabel.text = string.Format("{0}, {1}, {2} ({3}, {4}, {5})", worldPosition.X, worldPosition.Y, worldPosition.Z, localPosition.X, localPosition.Y, localPosition.Z);
        }
    }
}
