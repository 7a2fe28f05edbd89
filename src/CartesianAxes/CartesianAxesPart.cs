using System;

namespace FenlaFen.Math.CartesianAxes
{
    /// <summary>
    /// Представляет видимую часть осей координат
    /// </summary>
    public enum CartesianAxesPart
    {
        /// <summary>
        /// Первая четверть
        /// </summary>
        First,

        /// <summary>
        /// Вторая четверть
        /// </summary>
        Second,

        /// <summary>
        /// Третья четверть
        /// </summary>
        Third,

        /// <summary>
        /// Четвёртая четверть
        /// </summary>
        Fourth,

        /// <summary>
        /// Первая и вторая четверти
        /// </summary>
        FirstSecond,

        /// <summary>
        /// Первая и четвёртая четверти
        /// </summary>
        FirstFourth,

        /// <summary>
        /// Вторая и третья четверти
        /// </summary>
        SecondThird,

        /// <summary>
        /// Третья и четвёртая четверти
        /// </summary>
        ThirdFourth,

        /// <summary>
        /// Все четыре четверти
        /// </summary>
        All
    }
}
