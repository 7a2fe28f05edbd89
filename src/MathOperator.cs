using System;

namespace FenlaFen.Math
{
    /// <summary>
    /// Предствляет математический оператор
    /// </summary>
    public enum MathOperator
    {
        /// <summary>
        /// Оператор сложения
        /// </summary>
        Addition,

        /// <summary>
        /// Оператор вычитания
        /// </summary>
        Subtraction,

        /// <summary>
        /// Оператор умножения
        /// </summary>
        Multiplication,

        /// <summary>
        /// Оператор деления
        /// </summary>
        Division
    }

}
