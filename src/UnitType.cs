using System;

namespace FenlaFen.Math
{
    /// <summary>
    /// Тип еденицы измерения
    /// </summary>
    public enum UnitType
    {
        /// <summary>
        /// Безразмерное отношение
        /// </summary>
        None,

        /// <summary>
        /// Площадь
        /// </summary>
        Area,

        /// <summary>
        /// Байты
        /// </summary>
        Bytes,

        /// <summary>
        /// Плотность
        /// </summary>
        Density,

        /// <summary>
        /// Энергия
        /// </summary>
        Energy,
        
        /// <summary>
        /// Сила
        /// </summary>
        Force,

        /// <summary>
        /// Длина
        /// </summary>
        Length,

        /// <summary>
        /// Масса
        /// </summary>
        Mass,

        /// <summary>
        /// Мощность
        /// </summary>
        Power,

        /// <summary>
        /// Давление
        /// </summary>
        Pressure,

        /// <summary>
        /// Скорость
        /// </summary>
        Speed,
        
        /// <summary>
        /// Температура
        /// </summary>
        Temperature,

        /// <summary>
        /// Объём
        /// </summary>
        Volume,

        /// <summary>
        /// Время
        /// </summary>
        Time,

        /// <summary>
        /// Другое
        /// </summary>
        Other
    }
}
