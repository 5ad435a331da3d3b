/*
 * Shows one tip's title and message, using a random tip when none is given. The data's <BR> and
 * <CM> markers are turned into plain text.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;


namespace President.ViewModels
{
    public class TipsViewModel : ViewModel
    {
        private TipDef m_def;


        public TipsViewModel(TipDef setDef)
        {
			m_def = setDef;
			SetDirty();
        }

        public TipsViewModel() : 
            this(TipDef.GetRandom()) {

        }


        public string title
        {
            get{
                // A null def or null text yields an empty string. Otherwise, for example,
                // A<BR>B<CM>C becomes A, then a line break, then B,C.
                if (def == null)
                {
                    return string.Empty;
                }
                // titleの改行を消し忘れているデータが多いためここでまとめて行う
                return def.title != null ? def.title.Replace("<BR>", "\n").Replace("<CM>", ",") : string.Empty;
            }
        }

        public string message
        {
            get{
                if (def == null)
                {
                    return string.Empty;
                }
                // descriptionの<BR>を改行文字に置き換えしておく
                return def.description != null ? def.description.Replace("<BR>", "\n").Replace("<CM>", ",") : string.Empty;
            }
        }

        public TipDef def
        {
            get
            {
                return m_def;
            }
        }
    }
}
