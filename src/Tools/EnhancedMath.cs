/*
 * Rounds doubles up or down to a number of decimal places and returns scaled or shifted copies of
 * Unity Rect values.
 */
using System;
using UnityEngine;

namespace Planet.Tools
{
    public static class EnhancedMath
    {
        /// <summary>
        /// 1.231 at precision 2 becomes 123.1, then 124, then about 1.24.
        /// </summary>
        public static double RoundUp(double value, int precision)
        {
            value *= Math.Pow(10, precision);
            value = Math.Ceiling(value);
            return value * Math.Pow(10, -precision);
        }

        public static double RoundDown(double value, int precision)
        {
            value *= Math.Pow(10, precision);
            value = Math.Floor(value);
            return value * Math.Pow(10, -precision);
        }

        /// <summary>
        /// A negative scaleX first moves x to the right edge: x 10, width 20, scaleX -1 gives x 30,
        /// width -20.
        /// </summary>
        public static Rect Scale(this Rect obj, float scaleX = 1.0F, float scaleY = 1.0F)
        {
            if(scaleX < 0)
                obj.x += obj.width;
            obj.width *= scaleX;
            obj.height *= scaleY;
            return obj;
        }

        public static Rect Translate(this Rect obj, float translateX = 0.0F, float translateY = 0.0F)
        {
            if(translateX > 0)
            {
                // Only positive offsets apply, each divided by 512 first.
                translateX /= (512F);
                obj.x += translateX;
            }
            if(translateY > 0)
            {
                translateY /= (512F);
                obj.y += translateY;
            }
            return obj;
        }
    }
}
