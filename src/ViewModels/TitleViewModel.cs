/*
 * Exposes start, advanced and cache commands, which stay null until a caller assigns them.
 */
using UnityEngine;
using President.Models;

namespace President.ViewModels
{
    public class TitleViewModel : ViewModel
    {
        public Command OnStart;
        public Command OnAdvanced;
        public Command OnCache;

        public TitleViewModel() : base()
        {
        }
    }
}
