using System;

namespace FenlaFen.Math
{
    /// <summary>
    /// Предствляет базовый оператор
    /// </summary>
    public enum BaseOperator
    {
        /// <summary>
        /// Оператор сложения
        /// </summary>
        Addition,

        /// <summary>
        /// Оператор умножения
        /// </summary>
        Multiplication
    }
}
