using System;

namespace FenlaFen.Math
{
    /// <summary>
    /// Предствлавляет возможность расчётов
    /// </summary>
    public enum CalculatePrecision
    {
        /// <summary>
        /// Число
        /// </summary>
        Number,

        /// <summary>
        /// Дробь
        /// </summary>
        Fraction,

        /// <summary>
        /// Терм
        /// </summary>
        Term,

        /// <summary>
        /// Выражение
        /// </summary>
        Expression,

        /// <summary>
        /// Дробное выражение
        /// </summary>
        FractionExpression
    }
}
