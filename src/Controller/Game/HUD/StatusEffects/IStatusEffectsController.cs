/*
 * Declares a status effect widget that takes the whole StatusEffect list on each update, exposes
 * an anchor item and can be reparented. ISurvivalHUDController.UpdateStatusEffect takes the same
 * list type.
 */
using Planet.Model.StatusEffects;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.StatusEffectItem;
using System.Collections.Generic;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game.HUD.StatusEffects
{
    public interface IStatusEffectsController : IWidgetController
    {        
        void UpdateStatusEffects(List<StatusEffect> statusEffectsList);
        IStatusEffectItem AnchorItem { get; }

        void SetParent(Transform parent);
    }
}
