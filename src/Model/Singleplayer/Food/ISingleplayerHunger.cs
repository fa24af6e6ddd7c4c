/*
 * Entity component for the hunger level. Eat, Hunger, Move, Moved, Punch and RemoveBlock report
 * activity to it, and ChangeHealth reports health changes. State can be reset or persisted through
 * NBT.
 */
using System;
using protocol;
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Service.Singleplayer.Components;

namespace Planet.Model.Singleplayer.Food
{
    public interface ISingleplayerHunger : IEntityComponent
    {
        event Action<int> ChangeHealth;

        short HungerLevel { get; }

        void Eat(int id);
        void Hunger(int amount);
        void LoadFromNbt(NbtCompound compound);
        void Move(protocol.pMovementType type);
        void Moved(float dist);
        void Punch();
        void RemoveBlock();
        void Reset();
        void SaveToNbt(List<NbtTag> tags);
    }
}
