/*
 * Shows the user's VIP status and lets the player browse the benefits of other VIP levels. The
 * "current" members always read the session user's live level and points, while the "showing"
 * members read a separately held level that OnNextLevel and OnPrevLevel step through without
 * changing the user. Each step calls SetDirty so bound views refresh.
 */
using System.Linq;
using System.Collections.Generic;

using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    public class VipLevelViewModel : ViewModel
    {
        public VipLevelViewModel()
        {
            // A user whose level value is 0 starts browsing at level 1; otherwise browsing starts
            // at the user's own level.
            this.m_showingVipLevel = ( this.currentVipLevel.GetValue() != 0 ) ?
                currentVipLevel :
                Def<VipLevelDef>.Get( 1 );
        }

        private VipLevelDef m_showingVipLevel;

        private UserModel user
        {
            get { return Session.current.user; }
        }

        private VipLevelDef currentVipLevel
        {
            get { return user.vipLevel; }
        }

        public int currentVipLevelValue
        {
            get { return user.vipLevel.GetValue(); }
        }

        //
        // current.
        //
        public bool isVipLevelMin
        {
            get { return this.currentVipLevel.GetValue() == 1; }
        }

        public bool isVipLevelMax
        {
            get { return this.currentVipLevel.GetNextLevel() == null; }
        }

        public int vipLevel
        {
            get { return this.currentVipLevel.GetValue(); }
        }

        public int currentVipPoint
        {
            get { return user.vipPoint; }
        }

        public int nextVipPoint
        {
            // At the top level there is no next threshold, so this is 0 and vipPointProgress
            // reads, for example, "1500/0".
            get { return this.isVipLevelMax ? 0 : this.currentVipLevel.GetNextLevel().minPoint; }
        }

        public string vipPointProgress
        {
            get { return this.currentVipPoint + "/" + this.nextVipPoint; }
        }

        //
        // showing.
        //
        public int showingVipLevel
        {
            get { return this.m_showingVipLevel.GetValue(); }
        }

        public bool isShowingVipLevelMin
        {
            get { return this.m_showingVipLevel.GetValue() == 1; }
        }

        public bool isShowingVipLevelMax
        {
            get { return this.m_showingVipLevel.GetNextLevel() == null; }
        }

        public int prevLevel
        {
            get
            {
                var prevLevel = this.m_showingVipLevel.GetPrevLevel();
                // Returns 0 when there is no level before or after the showing one; the same rule
                // applies to nextLevel.
                return ( prevLevel == null ) ? 0 : prevLevel.GetValue();
            }
        }

        public int nextLevel
        {
            get
            {
                var nextLevel = this.m_showingVipLevel.GetNextLevel();
                return ( nextLevel == null ) ? 0 : nextLevel.GetValue();
            }
        }

        private IEnumerable<BenefitTextViewModel> benefits
        {
            // Wraps each benefit text of the showing level in a new view model on every read.
            get { return this.m_showingVipLevel.benefits.Select( b => new BenefitTextViewModel( b ) ); }
        }

        public void OnNextLevel()
        {
            // Does nothing at the last level, and OnPrevLevel does nothing at the first, so the
            // showing level never leaves the defined range.
            var nextLevel = this.m_showingVipLevel.GetNextLevel();
            if( nextLevel != null )
            {
                this.m_showingVipLevel = nextLevel;
                this.SetDirty();
            }
        }

        public void OnPrevLevel()
        {
            var prevLevel = this.m_showingVipLevel.GetPrevLevel();
            if( prevLevel != null )
            {
                this.m_showingVipLevel = prevLevel;
                this.SetDirty();
            }
        }
    }

    public class BenefitTextViewModel : ViewModel
    {
        public BenefitTextViewModel( string text )
        {
            this.m_text = text;
        }

        private string m_text;

        public string text
        {
            get { return this.m_text; }
        }
    }
}
