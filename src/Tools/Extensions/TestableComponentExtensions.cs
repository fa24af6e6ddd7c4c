/*
 * Give ITestableComponent the same placement helpers the GameObject extensions offer, reading and
 * writing through component.Obj.Transform so layout code can run against the wrapped transform.
 * SetAfter reads the neighbour's local position and writes through SetLocalPosition.
 * SetParentTransform reparents first and then resets scale, position and rotation.
 */
using System;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Tools.Extensions
{
    internal static class TestableComponentExtensions
    {
        public static Vector3 GetLocalPosition(this ITestableComponent component)
        {
            return component.Obj.Transform.LocalPosition;
        }

        public static Vector3 GetLocalScale(this ITestableComponent component)
        {
            return component.Obj.Transform.LocalScale;
        }

        public static Vector3 GetPosition(this ITestableComponent component)
        {
            return component.Obj.Transform.Position;
        }

        /// <summary>
        /// Установка положения после другого элемента
        /// </summary>
        /// <param name="component"></param>
        /// <param name="direction">Требуемое положение относительно существующего.</param>
        /// <param name="lastItem">Точка позициониирования.</param>
        /// <param name="offset">Отступ в пикселях.</param>
        public static void SetAfter(this ITestableComponent component,
            SetAfterDirection direction,
            ITestableComponent lastItem,
            float offset)
        {
            // Unlike the GameObject overload, a null neighbour leaves the component where it is
            // instead of moving it to the origin.
            if (lastItem == null)
            {
                return;
            }
            // Starting from the current position keeps z; only x and y are changed.
            Vector3 curLocalPosition = component.GetLocalPosition();
            var lastItemY = lastItem.GetLocalPosition().y;
            var lastItemX = lastItem.GetLocalPosition().x;
            // Same rule as the GameObject version: with the neighbour at (10, 50) and offset 20,
            // Bottom gives (10, 30) and Right (30, 50).
            switch (direction)
            {
                case SetAfterDirection.Bottom:
                    curLocalPosition.y = lastItemY - offset;
                    curLocalPosition.x = lastItemX;
                    break;
                case SetAfterDirection.Top:
                    curLocalPosition.y = lastItemY + offset;
                    curLocalPosition.x = lastItemX;
                    break;

                case SetAfterDirection.Left:
                    curLocalPosition.y = lastItemY;
                    curLocalPosition.x = lastItemX - offset;
                    break;
                case SetAfterDirection.Right:
                    curLocalPosition.y = lastItemY;
                    curLocalPosition.x = lastItemX + offset;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("direction");
            }
            component.SetLocalPosition(curLocalPosition);
        }

        public static void SetLocalRotation(this ITestableComponent component, Quaternion rotation)
        {
            component.Obj.Transform.LocalRotation = rotation;
        }

        /// <summary>
        /// Set local position.
        /// </summary>
        /// <param name="component">MonoBehaviour.</param>
        /// <param name="x">New x.</param>
        /// <param name="y">New y.</param>
        public static void SetLocalPosition(this ITestableComponent component, float x, float y)
        {
            // The two-argument constructor sets z to 0.
            component.SetLocalPosition(new Vector3(x, y));
        }

        /// <summary>
        /// Set local position with new x-velue.
        /// </summary>
        /// <param name="component">MonoBehaviour.</param>
        /// <param name="x">New x value.</param>
        public static void SetLocalPosition(this ITestableComponent component, float x)
        {
            // This x-only overload keeps the current y but also sets z to 0.
            component.SetLocalPosition(new Vector3(x, component.GetLocalPosition().y));
        }

        /// <summary>
        /// Set local position.
        /// </summary>
        /// <param name="component">MonoBehaviour.</param>
        /// <param name="position">New position.</param>
        public static void SetLocalPosition(this ITestableComponent component, Vector3 position)
        {
            component.Obj.Transform.LocalPosition = position;
        }

        /// <summary>
        /// Set local scale.
        /// </summary>
        /// <param name="component">GameObject.</param>
        /// <param name="localScale">New scale.</param>
        public static void SetLocalScale(this ITestableComponent component, Vector3 localScale)
        {
            component.Obj.Transform.LocalScale = localScale;
        }

        /// <summary>
        /// Set local scale.
        /// </summary>
        /// <param name="component">GameObject.</param>
        /// <param name="localScale">New scale.</param>
        public static void SetLocalScale(this ITestableComponent component, float localScale)
        {
            // Uniform scale: 1 gives (1, 1, 1), as SetParentTransform uses.
            component.Obj.Transform.LocalScale = Vector3.one * localScale;
        }

        public static void SetParentTransform(this ITestableComponent component, GameObject parent)
        {
            // The parent is wrapped in a new UnityTransform. The resets come after reparenting
            // because local values are relative to the new parent, leaving the component at its
            // origin with unit scale and no rotation.
            component.Obj.Transform.Parent = new UnityTransform(parent);
            component.SetLocalScale(1);
            component.SetLocalPosition(Vector3.zero);
            component.SetLocalRotation(Quaternion.identity);
        }

        /// <summary>
        /// Set position.
        /// </summary>
        /// <param name="component">MonoBehaviour.</param>
        /// <param name="position">New position.</param>
        public static void SetPosition(this ITestableComponent component, Vector3 position)
        {
            // Sets the world-space position, unlike the local setters above.
            component.Obj.Transform.Position = position;
        }
    }
}
