using System;

namespace FenlaFen.Math.CartesianAxes
{
    /// <summary>
    /// Обработчик событий элементов осей координат
    /// </summary>
    /// <param name="item">Элемент</param>
    public delegate void CartesianAxesItemHandler(ICartesianAxesItem item);
}
