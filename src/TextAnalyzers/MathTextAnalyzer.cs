using System;
using System.Collections.Generic;

namespace FenlaFen.Math.TextAnalyzers
{
	/// <summary>
	/// Oblicza MathText i zapisuje wynik pod jego nazwami do zapisu.
	/// </summary>
	public class MathTextAnalyzer : BaseAnalyser
	{
		/// <summary>
		/// Analizuje MathText, oblicza jego wyrażenie i zapisuje wartość w data pod każdą nazwą do
		/// zapisu, tak aby kolejny tekst mógł jej użyć.
		/// </summary>
		public decimal GetValue(string text, Dictionary<string, decimal> data, out MathTextParameters parameters)
		{
			int pos = 0;
			Expression expression;
			GetExpression(ref text, ref pos, data, out expression, out parameters);
			decimal value = expression.Value;
			if (parameters.SaveNames != null && data != null)
			{
				foreach (string name in parameters.SaveNames)
				{
					data[name] = value;
				}
			}
			return value;
		}
	}
}
