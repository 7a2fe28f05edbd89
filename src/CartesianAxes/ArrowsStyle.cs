using System;

namespace FenlaFen.Math.CartesianAxes
{
    /// <summary>
    /// Стиль стрелок на осях координат
    /// </summary>
    public enum ArrowsStyle
    {
        /// <summary>
        /// Рисовать без стрелок
        /// </summary>
        None,

        /// <summary>
        /// Направление вправо, стрелка на правой стороне оси x
        /// </summary>
        Left,

        /// <summary>
        /// Направление влево, стрелка на левой стороне оси x
        /// </summary>
        Right,
        
        /// <summary>
        /// Направление вниз, стрелка на верхней стороне оси y
        /// </summary>
        Top,
        
        /// <summary>
        /// Направление вверх, стрелка на нижней стороне оси y
        /// </summary>
        Bottom,

        /// <summary>
        /// На положительных направлениях осей
        /// </summary>
        OnlyOnPositiveArrows,

        /// <summary>
        /// На всех направлениях и сторонах осей
        /// </summary>
        All
    }
}
