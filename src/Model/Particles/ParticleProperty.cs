using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Particles
{
    /// <summary>
    /// Параметры визуальных эффектов
    /// </summary>
    public class ParticleProperty
    {
        public ParticleProperty()
        {
        }

        /// <summary>
        /// Rotation is a whole number and the properties have private setters, so the values are
        /// set only here.
        /// </summary>
        public ParticleProperty(Vector3 position, int rotation, ParticleType type) : this()
        {
            Position = position;
            Rotation = rotation;
            Type = type;
        }

        /// <summary>
        /// Позиция визуального эффекта
        /// </summary>
        public Vector3 Position { get; private set; }
        /// <summary>
        /// Направление визуального эффекта
        /// </summary>
        public int Rotation { get; private set; }
        /// <summary>
        /// Тип визуального эффекта
        /// </summary>
        public ParticleType Type { get; private set; }
    }
}
