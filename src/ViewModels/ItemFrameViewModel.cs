/*
 * Shows the attacker controller's collectable items eight at a time in fixed slots, each slot with
 * an icon, a count and an enabled flag. RefreshPage fills the slots for the current page from the
 * items ordered by ascending key. GoNextPage advances the page or wraps back to 1, and Reset
 * returns to page 1; both then refresh. m_itemCount, and with it multiplePages, stays 0 until one
 * of these methods runs.
 */
using UnityEngine;
using System.Linq;

namespace President.ViewModels
{
    public class ItemFrameViewModel : ViewModel
    {
        public const int FRAME_LENGHT = 8;
        public SpriteRepresentation[] sprites = new SpriteRepresentation[FRAME_LENGHT];
        public int[] counts = new int[FRAME_LENGHT];

        private int m_itemCount = 0;
        private int m_currentPage = 1; //Starts from 1.

        public ItemFrameViewModel()
        {
            
        }

        public SpriteRepresentation itemIcon1 { get{return sprites[0];} }
        public SpriteRepresentation itemIcon2 { get{return sprites[1];} }
        public SpriteRepresentation itemIcon3 { get{return sprites[2];} }
        public SpriteRepresentation itemIcon4 { get{return sprites[3];} }
        public SpriteRepresentation itemIcon5 { get{return sprites[4];} }
        public SpriteRepresentation itemIcon6 { get{return sprites[5];} }
        public SpriteRepresentation itemIcon7 { get{return sprites[6];} }
        public SpriteRepresentation itemIcon8 { get{return sprites[7];} }

        public int itemCount1 { get { return counts[0]; } }
        public int itemCount2 { get { return counts[1]; } }
        public int itemCount3 { get { return counts[2]; } }
        public int itemCount4 { get { return counts[3]; } }
        public int itemCount5 { get { return counts[4]; } }
        public int itemCount6 { get { return counts[5]; } }
        public int itemCount7 { get { return counts[6]; } }
        public int itemCount8 { get { return counts[7]; } }

        public bool itemEnable1 { get{return sprites[0] != null;} }
        public bool itemEnable2 { get{return sprites[1] != null;} }
        public bool itemEnable3 { get{return sprites[2] != null;} }
        public bool itemEnable4 { get{return sprites[3] != null;} }
        public bool itemEnable5 { get{return sprites[4] != null;} }
        public bool itemEnable6 { get{return sprites[5] != null;} }
        public bool itemEnable7 { get{return sprites[6] != null;} }
        public bool itemEnable8 { get{return sprites[7] != null;} }

        public bool multiplePages { get {return m_itemCount > FRAME_LENGHT;} }

        public void GoNextPage()
        {
            Debug.Log("Go next page.");
            m_itemCount = Singleton<AttackerController>.I.collectableItems.Count();

            // With 20 items, page 1 goes to 2 (20 > 8), page 2 goes to 3 (20 > 16), and page 3
            // goes back to 1 (20 is not above 24).
            if (m_itemCount > m_currentPage * FRAME_LENGHT)
                m_currentPage++;
            else
                m_currentPage = 1;

            Debug.Log("Page set to: " + m_currentPage);

            RefreshPage();
        }

        public void Reset()
        {
            m_currentPage = 1;
            RefreshPage();
        }

        public void RefreshPage()
        {
            m_itemCount = Singleton<AttackerController>.I.collectableItems.Count();

            //Add all keys from the collection to list, sorted in ascending order.
            var keysList = Singleton<AttackerController>.I.collectableItems.Keys.ToList();
            keysList.Sort();

            Debug.Log("Refreshing page...");

            // Page 3 starts at sorted index 16.
            int idx = (m_currentPage-1) * FRAME_LENGHT;

            for(int i=0; i<FRAME_LENGHT; i++)
            {
                // Slots past the last item are cleared to null and 0, which makes the matching
                // itemEnable property false.
                if (idx >= m_itemCount)
                {
                    sprites[i] = null;
                    counts[i] = 0;

                    Debug.Log("set to null");
                }

                else
                {
                    AttackerController.CollectableItem item = Singleton<AttackerController>.I.collectableItems[keysList[idx]];
                    sprites[i] = item.icon;
                    counts[i] = item.count;

                    Debug.Log("set to icon");
                }

                idx++;
            }

            // Raised once, after all eight slots are written.
            SetDirty();
        }
    }
}
