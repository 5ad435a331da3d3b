/*
 * Presents one user from a follow relationship as a row-level view model, reading profile, level
 * and online data from the wrapped model. Most profile fields come from the concrete
 * UserRelationshipModel and fall back to empty text, false, null or 0 when the model is another
 * IUserRelationshipModel. It also loads a Visitor object on request, pages the user's collectable
 * building items in fixed-size pages, and keeps a local follow override. Button handlers pass the
 * row to the parent FriendViewModel, and state changes call SetDirty so subscribers refresh.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using President.Grid;
using President.Models;
using President.Models.Defs;


using UnityEngine;

namespace President.ViewModels
{
    using Message = Message.Common_msg;
    public class UserViewModel : ViewModel, IHasCompatibleVersion
    {
        /// <summary>
        /// Page size for showingCollectableItems and GoNextPage; every page the view gets holds
        /// exactly this many entries.
        /// </summary>
        private const int ITEM_VIEW_MAX_COUNT_PER_PAGE = 16;
        private IUserRelationshipModel m_model = null;

        public UserViewModel( IUserRelationshipModel user )
        {
            m_model = user;

            // Wires the page command to GoNextPage; Dispose removes the same handler, so each
            // instance should be disposed exactly once.
            OnGoNextPage += GoNextPage;
        }

        public UserViewModel( IUserRelationshipModel user , int index )
            : this( user )
        {
            this.index = index;
        }

        private static string _fmt = "CB_UI_Sign_Chara{0:00}_A_001";
        /// <summary>
        /// Three fixed icons whose two-digit suffix comes from the format, so 1 gives "01"; icon
        /// picks one by user id.
        /// </summary>
        private SpriteRepresentation[] _sprites = new SpriteRepresentation[]
        {
            SpriteRepresentation.Specialist(string.Format(_fmt, 1)),
            SpriteRepresentation.Specialist(string.Format(_fmt, 2)),
            SpriteRepresentation.Specialist(string.Format(_fmt, 3)),
        };

        public IUserRelationshipModel model
        {
            get { return m_model; }
        }

        public int compatibleVersion
        {
            get
            {
                // Requires the wrapped model to also implement IHasCompatibleVersion; otherwise
                // the cast yields null and the read throws.
                var model = (m_model as IHasCompatibleVersion);
                return model.compatibleVersion;
            }
        }

        public int index { get; set; }

        //
        // VISITOR
        //
        public GameObject visitor
        {
            get { return m_visitor ? m_visitor.gameObject : null; }
        }

        /// <summary>
        /// Only concrete UserRelationshipModel users can get a visitor. The result arrives later
        /// through the callback, which keeps it and marks the row dirty, unless the view model was
        /// disposed first, in which case the new visitor is destroyed.
        /// </summary>
        public void RequestVisitor()
        {
            if( ! ( m_model is UserRelationshipModel ) )
                return;

            Visitor.Create( (m_model as UserRelationshipModel).passport,
                ( visitor, holder, error ) =>
                {
                    // View Model have already been discarded until a response came.
                    if( this.disposed )
                    {
                        UnityEngine.Object.Destroy( visitor.gameObject );
                        return;
                    }
                    // Hold
                    m_visitor = visitor;
                    this.SetDirty();
                } );
        }

        public override void Dispose()
        {
            // Guards against a second call, so the visitor is destroyed and the page handler is
            // removed only once.
            if (disposed)
                return;
            disposed = true;

            if (m_visitor)
            {
                GameObject.Destroy(m_visitor.gameObject);
                m_visitor = null;
            }

            this.OnGoNextPage -= this.GoNextPage;
        }

        public bool isFollower
        {
            get
            {
                return this.m_model.follow;
            }
        }

        public bool isFollowdUser
        {
            get 
            {
                // After OnFollow or OnUnfollow, the local override wins over the model's follower
                // flag for the rest of this view model's life.
                return !visiableFollowdUser.HasValue ? this.m_model.follower : visiableFollowdUser.Value;
            }
        }

        public bool isFriend
        {
            get
            {
                // These three flags split the two follow flags into mutually exclusive cases: both
                // set is friend, only isFollower is only-follow, only isFollowdUser is
                // only-followed.
                return this.isFollower && this.isFollowdUser;
            }
        }

        public bool isOnlyFollow
        {
            get
            {
                return this.isFollower && !this.isFollowdUser;
            }
        }

        public bool isOnlyFollowed
        {
            get
            {
                return !this.isFollower && this.isFollowdUser;
            }
        }

        public string userRank
        {
            get 
            {
                var userModel = m_model as UserRelationshipModel;
                if (userModel == null) 
                    return string.Empty;
                return userModel.level.ToString();
            }
        }

        public bool isOnline
        {
            get
            {
                // A user found in the session's current visitor list counts as online even when
                // the model's own isOnline flag is false.
                if (!Session.current.visitors.IsNullOrEmpty() && Session.current.visitors.Where(x => x.model.id == m_model.id).Any())
                {
                    return true;
                }

                var userModel = m_model as UserRelationshipModel;
                if (userModel == null)
                    return false;
                return userModel.isOnline;
            }
        }

        public SpriteRepresentation rateImage
        {
            get
            {
                var userModel = m_model as UserRelationshipModel;
                return userModel != null ? userModel.rateImage : null;
            }
        }

        public bool happening
        {
            get
            {
                var userModel = m_model as UserRelationshipModel;
                return userModel != null && !string.IsNullOrEmpty( userModel.happening );
            }
        }

        public bool isSelf
        {
            get
            {
                return this.model.id == Session.current.self.id;
            }
        }

        public int userId
        {
            get
            {
                return m_model.id;
            }
        }

        public string name
        {
            get
            {
                return m_model.name;
            }
        }

        public string comment
        {
            get
            {
                var userModel = m_model as UserRelationshipModel;
                return userModel != null ? userModel.comment : string.Empty;
            }
        }

        public string indexedName
        {
            get
            {
                return this.index.ToString() + ". " + this.name;
            }
        }

        public string level
        {
            get
            {
                var userModel = m_model as UserRelationshipModel;
                return userModel != null ? userModel.level.ToString() : string.Empty;
            }
        }

        public string region
        {
            get
            {
                var userModel = m_model as UserRelationshipModel;
                return userModel != null ? userModel.region : string.Empty;
            }
        }

        public SpriteRepresentation icon
        {
            get
            {
                // Picks a sprite by id modulo 3, so user 7 gets index 1, the "02" sprite.
                return _sprites[userId % 3];
            }
        }

        public string collectableResourcesTitle
        {
            get
            {
                return string.Format( GameString.GetString( Message.UI_FRIENDS_RESOURCES ) , 
                    this.name );
            }
        }

        public int collectableCoins
        {
            get
            {
                var userModel = m_model as UserRelationshipModel;
                if( userModel != null )
                {
                    return userModel.buildings.Select( x => x.GetCollectableCoinsByAttack() ).Sum();
                }
                return 0;
            }
        }

        List<BattleRewardViewModel> collectableItems
        {
            get
            {
                // The list is built once and cached; later changes to the buildings are not
                // reflected until a new view model is made.
                if (m_collectableItemsCache != null)
                    return m_collectableItemsCache;

                var userModel = m_model as UserRelationshipModel;
                if (userModel != null)
                {
                    var items = new Dictionary<int, ItemReward>();
                    // Records for the same item id are merged by adding values into the first
                    // record kept. For example, (item 5, 2), (item 5, 3) and (item 9, 1) give two
                    // rewards: item 5 worth 5 and item 9 worth 1.
                    foreach (var record in userModel.buildings.Select(x => x.GetCollectableItem()).NotNull())
                    {
                        if (items.ContainsKey(record.item.id))
                        {
                            var item = items[record.item.id];
                            item.value += record.value;
                        }
                        else
                        {
                            items.Add(record.item.id, record);
                        }
                    }
                    m_collectableItemsCache = items.Select(x => new BattleRewardViewModel(x.Value, Session.current.user)).ToList();
                    return m_collectableItemsCache;
                }
                // For models without buildings the result is a new empty list each time and
                // nothing is cached.
                return new List<BattleRewardViewModel>();
            }
        }

        List<BattleRewardViewModel> m_collectableItemsCache;

        List<ViewModel> showingCollectableItems
        {
            get 
            {
                // Takes the current page's slice. With 20 items and page 1, this is items 16 to
                // 19.
                var viewItems = collectableItems.Skip(m_currentItemPage * ITEM_VIEW_MAX_COUNT_PER_PAGE).Take(ITEM_VIEW_MAX_COUNT_PER_PAGE).Cast<ViewModel>();
                // Pads the page with blank view models up to the page size, so 4 real items get 12
                // blanks. All of the blanks are the same instance.
                return viewItems.Concat(Enumerable.Repeat<ViewModel>(new ViewModel(), ITEM_VIEW_MAX_COUNT_PER_PAGE - viewItems.Count())).ToList();
            }
        }

        public bool hasMultipleItemPages
        {
            get { return collectableItems.Count > ITEM_VIEW_MAX_COUNT_PER_PAGE; }
        }

        int m_currentItemPage = 0;
        public Command OnGoNextPage;
        private void GoNextPage()
        {
            m_currentItemPage++;
            // The last page index is (count - 1) / 16, so 20 items give last page 1 and stepping
            // past it wraps to 0. With no items, integer division gives (-1)/16 = 0, so the page
            // stays 0.
            if( m_currentItemPage > ((collectableItems.Count - 1) / ITEM_VIEW_MAX_COUNT_PER_PAGE) )
            {
                m_currentItemPage = 0;
            }
            SetDirty();
        }

        public FriendViewModel parent
        {
            get;
            set;
        }

        /// <summary>
        /// Null means no local override; true or false is set by OnFollow or OnUnfollow and then
        /// replaces the model's follower flag.
        /// </summary>
        private bool? visiableFollowdUser = null;

        private void OnFollow()
        {
            // Sets the override and refreshes before telling the parent, so the row shows the new
            // state immediately. The parent must be assigned or this throws.
            visiableFollowdUser = true;
            SetDirty();
            parent.OnSetFollow(this, true);
        }

        private void OnUnfollow()
        {
            visiableFollowdUser = false;
            SetDirty();
            parent.OnSetFollow(this, false);
        }

        private void OnGift()
        {
            parent.OnGift(this);
        }

        private void OnVisit()
        {
            parent.OnVisit(this);
        }

        private void OnAttack()
        {
            parent.OnAttack(this);
        }

        private void OnShowResources()
        {
            parent.OnShowResources(this);
        }

        private void OnRequestBlock()
        {
            parent.OnRequestBlock(this);
        }

        private void OnRemoveBlock()
        {
            parent.OnRequestCancelBlock(this);
        }

        private void OnDestroy()
        {
        }

        public override bool Equals( object obj )
        {
            return this.Equals( obj as UserViewModel );
        }

        public override int GetHashCode()
        {
            return m_model.GetHashCode();
        }

        /// <summary>
        /// Identity is the user id alone; index and the model instance do not affect equality.
        /// </summary>
        public bool Equals( UserViewModel x )
        {
            return x != null && x.userId == this.userId;
        }

        private bool disposed = false;
        private Visitor m_visitor = null;
    }
}
