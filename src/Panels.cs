/*
 * Tracks the panels opened through one instance so they can be closed together. Each Show overload
 * delegates to the PanelManager singleton and records the panel it returns. Hide(panel) closes one
 * panel and forgets it, while Hide() closes every recorded panel that is still available and
 * empties the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Views;
using President.ViewModels;

namespace President
{
    public class Panels
    {
        List<Panel> m_registeredPanels = new List<Panel>();

        public void Manage(Panel panel)
        {
            // Records a panel shown elsewhere so that the bulk Hide() also closes it. There is no
            // duplicate check, so a panel added twice is listed twice.
            m_registeredPanels.Add(panel);
        }

        public T Show<T>(string name, ViewModel model, Panel.Layer layer) where T : Panel
        {
			T panel = SingletonBehaviour<PanelManager>.Instance.Show<T>(name, model, layer);
            m_registeredPanels.Add(panel);
            return panel;
        }

        public T Show<T>(string name, ViewModel model) where T : Panel
        {
            var panel = SingletonBehaviour<PanelManager>.Instance.Show<T>(name, model);
            m_registeredPanels.Add(panel);
            return panel;
        }

        public T Show<T>(string name) where T : Panel
        {
            var panel = SingletonBehaviour<PanelManager>.Instance.Show<T>(name);
            m_registeredPanels.Add(panel);
            return panel;
        }

        public void Hide(Panel panel)
        {
            panel.Hide();
            m_registeredPanels.Remove(panel);
        }

        public void Hide()
        {
            foreach (var panel in m_registeredPanels)
            {
                // Only panels that report isAvailable are hidden; the rest are dropped from the
                // list by the Clear below without being touched.
                if (panel.isAvailable)
                {
                    panel.Hide();
                }
            }

            m_registeredPanels.Clear();
        }

        public Panel Peek()
        {
            // Returns the most recently recorded panel, or null when nothing is recorded.
            return m_registeredPanels.LastOrDefault();
        }
    }
}
