/*
 * Holds four settable options as plain properties with no checks or links between them;
 * step-by-step calculation and showing start true, saving starts false.
 */
using System;

namespace FenlaFen.Math.TextAnalyzers
{
    public class MathTextParameters
    {
        /// <summary>
        /// Starts null, and the setter stores the caller's array reference as given.
        /// </summary>
        string[] _saveNames;
        public string[] SaveNames
        {
            get { return _saveNames; }
            set { _saveNames = value; }
        }

        bool _save;
        public bool Save
        {
            get { return _save; }
            set { _save = value; }
        }

        bool _calcutaleStepByStep = true;
        public bool CalcutaleStepByStep
        {
            get { return _calcutaleStepByStep; }
            set { _calcutaleStepByStep = value; }
        }

        bool _show = true;
        public bool Show
        {
            get { return _show; }
            set { _show = value; }
        }

    }
}
