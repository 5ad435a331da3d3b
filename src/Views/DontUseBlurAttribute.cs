/*
 * Marker attribute that adds no members beyond PanelAttribute.
 */
using UnityEngine;


using President.ViewModels;

namespace President.Views
{
    public class DontUseBlurAttribute : PanelAttribute
    {
        public DontUseBlurAttribute() : base() { }
    }
}
