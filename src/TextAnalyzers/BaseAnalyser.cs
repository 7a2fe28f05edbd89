/*
 * Reads a MathText header from pos one character at a time, collecting the names to save, the
 * bracketed parameters and the expression text, and leaves pos past the end of the text.
 * SetParameters handles the bracketed list, and the expression text is cut out with
 * GetExpressionEndPos and handed to a TextExpressionAnalyzer built over the data dictionary.
 * Malformed input throws ArgumentException carrying the position.
 */
using System;
using System.Collections.Generic;

namespace FenlaFen.Math.TextAnalyzers
{
	/// <summary>
	/// Parses a MathText header of the form $, then save names, then an optional [parameters] list,
	/// then an expression written as (...) or #name(...).
	/// </summary>
	public class BaseAnalyser
	{
		protected void GetExpression(ref string text, ref int pos, Dictionary<string, decimal> data, out Expression expression, out MathTextParameters parameters)
		{
			// A null dictionary is replaced, so the expression analyzer always receives one.
			if (data == null)
			{
				data = new Dictionary<string, decimal>();
			}

			parameters = new MathTextParameters();
			List<string> saveNames = new List<string>();
			bool IsMathText = false;
			bool parametersFlag = false;
			bool varNameFlag = false;
			string varName = "";
			bool nextVarNameFlag = false;

			bool vars = false;
			expression = null;

			while (pos < text.Length)
			{
				// Letters build a name only after $ and before [; a digit may continue a name but
				// not start one.
				if (!parametersFlag && IsMathText && (Char.IsLetter(text[pos]) || (Char.IsNumber(text[pos]) && varName.Length > 0)))
				{
					varName += text[pos];
					nextVarNameFlag = false;
					varNameFlag = true;
					vars = false;
				}
				else if (!Char.IsWhiteSpace(text[pos]))
				{
					// A comma must be followed by a name, so any other non-space character right
					// after it throws.
					if (vars)
					{
						throw new ArgumentException("Niepoprawna deklaracja listy nazw zmiennych do zapisu na pozycji " + pos.ToString() + ".");
					}
					else if (varNameFlag && !nextVarNameFlag)
					{
						if (!saveNames.Contains(varName))
						{
							saveNames.Add(varName);
						}
						varName = "";
						nextVarNameFlag = true;
					}

					if (!parametersFlag && text[pos] == '$')
					{
						if (IsMathText)
						{
							throw new ArgumentException("Niepoprawna deklaracja MathText na pozycji " + pos.ToString() + ".");
						}
						IsMathText = true;
					}
					else if (text[pos] == '[')
					{
						pos++;
						// After the parameters, letters and $ are no longer read as header syntax.
						parametersFlag = true;
						SetParameters(ref text, ref pos, saveNames, parameters);
					}
					else if (text[pos] == ',')
					{
						vars = true;
						varNameFlag = false;
					}
					else if (text[pos] == '#')
					{
						int end = text.IndexOf('(', pos);
						if (end == -1)
						{
							throw new ArgumentException("Niepoprawna deklaracja MathText na pozycji " + pos.ToString() + ".");
						}
						// The text handed on runs from # up to, but not including, the matching
						// closing bracket; the loop's pos++ then steps past that bracket.
						GetExpressionEndPos(ref text, ref end);
						string t = text.Substring(pos, end - pos);
						TextExpressionAnalyzer analyzer = new TextExpressionAnalyzer(data);
						expression = analyzer.GetExpression(ref t);
						pos = end;
					}
					else if (text[pos] == '(')
					{
						int start = pos;
						GetExpressionEndPos(ref text, ref pos);
						string t = text.Substring(start, pos - start);
						TextExpressionAnalyzer analyzer = new TextExpressionAnalyzer(data);
						expression = analyzer.GetExpression(ref t);
					}
					else
					{
						throw new ArgumentException("Niepoprawna deklaracja MathText na pozycji " + pos.ToString() + ".");
					}
				}
				pos++;
			}

			// Names from the list and from save= are kept; with none, SaveNames stays null.
			if (saveNames.Count > 0)
			{
				parameters.SaveNames = saveNames.ToArray();
			}
		}

		private void SetParameters(ref string text, ref int pos, List<string> saveNames, MathTextParameters parameters)
		{
			int length = text.IndexOf(']', pos);
			if (length == -1)
			{
				throw new ArgumentException("Niepoprawna deklaracja listy parametrów na pozycji " + pos.ToString() + ".");
			}
			// Spaces are removed and entries split on commas; an empty entry, such as one after a
			// trailing comma, matches no flag and throws.
			string p = text.Substring(pos, length - pos).Replace(" ", "");
			string[] parts = p.Split(new char[] { ',' });

			for (int a = 0; a < parts.Length; a++)
			{
				// save=x records x and turns Show on; a name already listed changes nothing.
				if (parts[a].StartsWith("save="))
				{
					string varInfo = parts[a].Remove(0, 5);
					if (varInfo.Length == 0)
					{
						throw new ArgumentException("Błędna deklaracja zapisu zmiennej. Nie podano nazwy.", "parameters");
					}
					else if(!saveNames.Contains(varInfo))
					{
						parameters.Show = true;
						saveNames.Add(varInfo);
					}
				}
				else
				{
					// Flags are case-insensitive and a later flag overrides an earlier one, so
					// show, hide leaves Show off.
					parts[a] = parts[a].ToLower();
					if (parts[a] == "csbs")
					{
						parameters.CalcutaleStepByStep = true;
					}
					else if (parts[a] == "onlyresult")
					{
						parameters.CalcutaleStepByStep = false;
					}
					else if (parts[a] == "hide")
					{
						parameters.Show = false;
					}
					else if (parts[a] == "show")
					{
						parameters.Show = true;
					}
					else
					{
						throw new ArgumentException("Podany parametr nie istnieje.", "parameters");
					}
				}
			}
			// pos is left on the ], so the caller's pos++ moves past it.
			pos = length;
		}

		private void GetExpressionEndPos(ref string text, ref int pos)
		{
			pos++;
			int nextPos = pos;
			int endPos = -1;
			// Depth starts at 1 for the opening bracket, and the nearer of the next ( and ) raises
			// or lowers it. Trace for (a(b)c) from 0: ( at 2 raises depth to 2, ) at 4 lowers it
			// to 1, ) at 6 lowers it to 0, and pos ends at 6.
			int count = 1;
			while (count > 0)
			{
				nextPos = text.IndexOf('(', pos);
				endPos = text.IndexOf(')', pos);
				if (endPos == -1)
				{
					break;
				}
				if (nextPos == -1 || nextPos > endPos)
				{
					count -= 1;
					pos = endPos + 1;
				}
				else
				{
					count += 1;
					pos = nextPos + 1;
				}
			}

			// A missing closing bracket throws.
			if (endPos == -1)
			{
				throw new ArgumentException("Niepoprawna deklaracja MathText na pozycji " + pos.ToString() + ".");
			}
			pos = endPos;
		}
	}
}
