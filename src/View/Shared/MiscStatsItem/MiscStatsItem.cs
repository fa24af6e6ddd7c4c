/*
 * A pooled HUD entry for a timed stat. Its icon sprite is named after the stat type, and its
 * background fill drains from full to empty as ticks move from the initialization tick to the end
 * tick.
 */
using Planet.Enums.View;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Shared.MiscStatsItem
{
  internal class MiscStatsItem : Planet.View.Game.Shared.RuntimeInstantiatedItem, IMiscStatsItem
  {
    [Specify]
    private UISprite _background;

    [Specify("Icon")]
    private UISprite _icon;

    private long _initializationTick;

    private double _tillTick;


    public MiscStatsItem([Resource("Prefabs/View/Game/HUD/MiscStatsItem")] TestableGameObject obj) : base(obj)
    {
    }


    public void Initialize(ITransform parent, MiscStatsType type, long initializationTick, long tillTick)
    {
      _initializationTick = initializationTick;
      _tillTick = tillTick;
      _icon.spriteName = string.Format("{0}Icon", type);
      base.Initialize(parent, type.ToString());
      _background.fillAmount = 1f;
    }

    public void Update(long currentTick)
    {
      // Because _tillTick is a double, the division keeps its fraction; for example, start 100,
      // end 200 and now 150 give 1 - 50/100 = 0.5.
      _background.fillAmount = (float)(1 - ((currentTick - _initializationTick) / (_tillTick - _initializationTick)));
    }

    public void OnGetFromPool()
    {
      Enabled = true;
    }

    public void OnPutToPool()
    {
      Enabled = false;
    }
  }
}
