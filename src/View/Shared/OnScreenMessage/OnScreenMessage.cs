/*
 * A pooled on-screen text message: a main label with an optional background, plus either a prefix
 * sprite before the text or a second sprite with a right-hand label. Initialize picks one of three
 * layouts, CalculateSize fits the text to a line budget, and the label collider is sized from the
 * printed height. Messages stack with SetAfter, and a click on the label raises Clicked. Cache
 * hands the message to a callback after a delay, using a launcher created on first use.
 */
using System;
using Planet.Controller;
using Planet.Enums;
using Planet.Model.Network.Multiplayer;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;
using AnchorAdvanced = Planet.Tools.NGUIExtensions.AnchorAdvanced;

namespace Planet.View.Shared.OnScreenMessage
{
  public class OnScreenMessage : RuntimeInstantiatedItem, IOnScreenMessage
  {

    public event Action<IOnScreenMessage> Clicked;

    public const Int32 BackgroundHeight = 22;
    public const Int32 LabelHeight = 18;

    [Specify("BackgroundSprite")]
    private UISprite _background;

    [Specify("TextLabel")]
    private UILabel _label;

    [Specify("TextLabelRight")]
    private UILabel _labelRight;

    [Specify("Sprite")]
    private UISprite _prefixSprite;

    [Specify("SpriteMurdered")]
    private UISprite _spriteMurdered;

    private readonly IGenericFactory<IDelayedStartLauncher> _factory;

    private IDelayedStartLauncher _delayedStartLauncher;

    private Int32 _maxLines;


    public OnScreenMessage(
        [Resource("Prefabs/View/Shared/OnScreenMessage")] TestableGameObject obj,
        IGenericFactory<IDelayedStartLauncher> factory) : base(obj)
    {
      _factory = factory;
      CachedTransform = Obj.Transform;
      UIEventListener.Get(_label.gameObject).onClick += go => LabelOnClick();
    }


    private IDelayedStartLauncher DelayedStartLauncher
    {
      // The factory creates the launcher only on first access, so a message that is never cached
      // or stopped gets no launcher.
      get { return _delayedStartLauncher ?? (_delayedStartLauncher = _factory.Create()); }
    }

    public ITransform CachedTransform { get; private set; }

    public Int32 Id { get; protected set; }

    public EnemyInfo Author { get; set; }

    public UIWidget.Pivot Pivot
    {
      get { return _label.pivot; }
      set { _label.pivot = value; }
    }

    public Int32 Height
    {
      // Without a background, the height is the label's printed height, so it follows the fitted
      // line count.
      get { return _background.enabled ? _background.height : (Int32) _label.printedSize.y; }
    }

    public String Text
    {
      get { return _label.text; }
      set { _label.text = value; }
    }


    public void Cache(Action<IOnScreenMessage> cacheChatMessage, Int32 delay)
    {
      DelayedStartLauncher.PerformAction(() => cacheChatMessage(this), delay, true, false);
    }

    public void Initialize(String mainMessage, Int32 id, Boolean isEnabled, Color color,
      UIWidget.Pivot pivot, Int32 messageWith, Int32 maxLines, ITransform parentTransform, String rightLabelText = null,
      Boolean withBackground = false, Int32 collidersWidth = 0, MessageSpriteType messageSpriteType = MessageSpriteType.None)
    {
      // The object is named after the id padded to seven digits; for example, 42 becomes 0000042.
      Initialize(parentTransform, id.ToString("0000000"));
      Id = id;
      _maxLines = maxLines;
      Pivot = pivot;
      _label.color = color;
      // The label is reset to free resizing at the base font size before any measuring.
      _label.overflowMethod = UILabel.Overflow.ResizeFreely;
      _label.fontSize = LabelHeight;
      _label.height = LabelHeight;

      if ( withBackground )
      {
        // Puts the prefix sprite's centre at the message's left edge: a width of 300 and a sprite
        // of 20 place it at x -140.
        _prefixSprite.SetLocalPosition(new Vector3(-((messageWith - _prefixSprite.width)*0.5f),
          _prefixSprite.transform.position.y, _prefixSprite.transform.position.z));
        _background.pivot = pivot;
      }
      _background.enabled = withBackground;

      Text = mainMessage;

      if ( messageSpriteType == MessageSpriteType.None )
      {
        _prefixSprite.enabled = false;
        _labelRight.enabled = false;
        _spriteMurdered.enabled = false;
        _label.SetLocalPosition(Vector2.zero);
        CalculateSize(_label, messageWith);
        _label.width = messageWith;
      }
      else
      {
        _label.maxLineCount = _maxLines;
        _label.overflowMethod = _maxLines > 1 ? UILabel.Overflow.ResizeHeight : UILabel.Overflow.ShrinkContent;
        // The text starts 4 units after the prefix sprite; a 20-wide sprite gives an offset of 24.
        var offset = _prefixSprite.width + 4;
        _prefixSprite.spriteName = messageSpriteType.ToString().ToLower();
        if ( String.IsNullOrEmpty(rightLabelText) )
        {
          _prefixSprite.enabled = true;
          _spriteMurdered.enabled = false;
          _labelRight.enabled = false;
          CalculateSize(_label, messageWith - offset);
          _label.SetLocalPosition(new Vector2(offset, 0));
          _label.width = messageWith - offset;
        }
        else
        {
          _labelRight.text = rightLabelText;
          _prefixSprite.enabled = false;
          _label.SetLocalPosition(Vector2.zero);
          _spriteMurdered.enabled = true;
          _labelRight.enabled = true;
          // The main label takes half the width left after the offset: 300 wide with an offset of
          // 24 gives 138.
          CalculateSize(_label, (messageWith - offset)/2);
          _label.width = (messageWith - offset)/2;
          _labelRight.maxLineCount = maxLines;
        }
      }

      // The collider is sized last because it reads the printed height of the finished label.
      Enabled = isEnabled;
      SetColliderSize(collidersWidth);
    }

    public void SetAfter(IOnScreenMessage onScreenMessage)
    {
      var localPosition = CachedTransform.LocalPosition;
      var onScreenMessageYPosition = onScreenMessage.CachedTransform.LocalPosition.y;
      // The new centre moves away from zero, on the previous message's side, by half of both
      // heights; a previous message at -30 with both 22 high gives -52.
      localPosition.y = onScreenMessageYPosition + MathU.Sign(onScreenMessageYPosition)*(Height + onScreenMessage.Height)*0.5f;
      CachedTransform.LocalPosition = localPosition;
    }

    public virtual void SetColliderWidth(Single width)
    {
      var boxCollider = (BoxCollider) _label.GetComponent<Collider>();
      // Centring at half the width makes the box reach from the label's origin rightwards across
      // the given width.
      boxCollider.center = new Vector2(width*0.5f, boxCollider.center.y);
      boxCollider.size = new Vector2(width, boxCollider.size.y);
    }

    public virtual void SetScrollView(UIScrollView scrollView)
    {
      // Dragging on the message scrolls the view. The right label's right edge is then anchored to
      // the scroll view with no offset.
      _label.gameObject.AddComponent<UIDragScrollView>().scrollView = scrollView;
      var uiPanel = _labelRight.GetAnchorsAdvanced();
      uiPanel.Right = scrollView.transform;
      uiPanel.RightAbsolute = 0;
      _labelRight.SetAnchorAdvanced(uiPanel);
    }

    public void SetWidth(Int32 width, Int32 colliderWidth)
    {
      // Layouts with a sprite take their widths from the sprite offset, so resizing applies only
      // to plain text.
      if ( _prefixSprite.enabled || _spriteMurdered.enabled )
        return;
      CalculateSize(_label, width);
      _label.width = width;

      SetColliderSize(colliderWidth);
    }

    public void StopAllDelayedInvocations()
    {
      DelayedStartLauncher.StopAll();
    }

    public void OnGetFromPool()
    {
    }

    public void OnPutToPool()
    {
      Enabled = false;
    }

    private void CalculateSize(UILabel uiLabel, Int32 messageWith)
    {
      uiLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
      uiLabel.fontSize = LabelHeight;
      uiLabel.height = LabelHeight;

      // This is the number of lines needed at the base size, clamped to 1.._maxLines: a printed
      // width of 450 over a width of 200 gives 3, or 2 if _maxLines is 2.
      var lineCount = MathU.Clamp(MathU.CeilToInt(uiLabel.printedSize.x/(messageWith)), 1, _maxLines);
      uiLabel.maxLineCount = lineCount;
      uiLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
      uiLabel.height = LabelHeight*lineCount;
      // With ShrinkContent, NGUI scales the 40-point text down to fit a box of lineCount lines.
      uiLabel.fontSize = 40;
    }

    private void LabelOnClick()
    {
      OnClick();
    }

    private void OnClick()
    {
      if ( Clicked != null ) Clicked(this);
    }

    private void SetColliderSize(Int32 collidersWidth)
    {
      var boxCollider = _label.GetComponent<BoxCollider>();
      // Zero keeps the collider's current width and centre, while 300 gives a width of 300 centred
      // at 150. The height always follows the printed label.
      var width = collidersWidth != 0 ? collidersWidth : boxCollider.size.x;
      var centerX = collidersWidth != 0 ? collidersWidth*0.5f : boxCollider.center.x;
      boxCollider.size = new Vector3(width, _label.printedSize.y, boxCollider.size.z);
      boxCollider.center = new Vector3(centerX, 0, boxCollider.center.z);
    }
  }
}
