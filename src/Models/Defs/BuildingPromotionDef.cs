/*
 * Defines a building promotion recipe: the kind of promotion, the required user level, a list of
 * placement conditions, and the parameter the result becomes. The first condition is the main
 * building and the rest are materials. Cost, time and wall height are read from the target
 * parameter rather than stored in the recipe. Static lookups find recipes for a building through
 * the building indexers, offering them only once its parameter has no next level, and they walk
 * the promotion graph. CreatePromotion checks the main building's state, then
 * CreatePromotionOnSelf and TestShape search the map around it for matching materials in either
 * rotation to build a PromotionContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class BuildingPromotionDef : Def<BuildingPromotionDef>,
        IStaticSerializable, IBelongsToBuilding, IHaveTargetBuilding, IHasPrice
    {
        /// <summary>
        /// 合成・成長パターン
        /// </summary>
        [SerializableField( "type", "成長のタイプ" )]
        [TemporaryOptional]
        private BuildingPromotionType m_type;

        /// <summary>
        /// この成長を発生させるのに必要なユーザーレベル
        /// </summary>
        [SerializableField( "levelId", "この成長を発動させるのに必要なユーザレベル" )]
        private Def<LevelDef>.Ref m_level;

        /// <summary>
        /// 条件リスト
        /// </summary>
        [SerializableField( "buildingPromotionTriggers", "条件のリスト" )]
        [Optional]
        private List<BuildingPromotionConditionModel> m_combines;

        /// <summary>
        /// 合成先
        /// </summary>
        [SerializableField( "buildingParamId", "合成結果の建物" )]
        private Def<BuildingParameterDef>.Ref m_to;

        /// <summary>
        /// Uses the same push/pop cursor pattern as the other defs: required keys use Push,
        /// optional ones use TryPush, and each is matched by one Pop before the next key is read.
        /// </summary>
        void IStaticSerializable.Deserialize( SerializationContext ctx, IDeserializationRoot dic )
        {
            IDeserializationRoot doc = null;
            // type is optional, so a recipe without it keeps the enum's default value.
            if( dic.TryPush( __m_type ) ) {
                doc = dic;
                m_type = (BuildingPromotionType)ObjSerializer.DeserializeEnum( ctx, typeof( BuildingPromotionType ), doc, null );
                dic.Pop();
            }
            doc = dic.Push( __m_level );
            m_level = doc.isNull ? null : new Def<LevelDef>.Ref( new XorInt( doc.intValue, ctx ) );
            dic.Pop();
            // Both an absent trigger list and an explicit null leave m_combines null. mainBuilding
            // and materials treat that the same as an empty list.
            if( dic.TryPush( __m_combines ) ) {
                doc = dic;
                var root = doc;
                if( root.isNull ) {
                    m_combines = null;
                }
                else {
                    var count = root.listCount;
                    m_combines = new List<BuildingPromotionConditionModel>( count );
                    for( var i = 0; i < count; ++i ) {
                        root.Push( i );
                        var cond = (BuildingPromotionConditionModel)ObjSerializer.DeserializeImpl( ctx, typeof( BuildingPromotionConditionModel ), root );
                        root.Pop();
                        m_combines.Add( cond );
                    }
                }
                dic.Pop();
            }
            doc = dic.Push( __m_to );
            m_to = doc.isNull ? null : new Def<BuildingParameterDef>.Ref( new XorInt( doc.intValue, ctx ) );
            dic.Pop();
            doc = dic.Push( __m_id );
            m_id = new XorInt( doc.intValue, ctx );
            dic.Pop();

            if( dic.TryPush( __m_compatibleVersion ) ) {
                doc = dic;
                m_compatibleVersion = new XorInt( doc.intValue, ctx );
                dic.Pop();
            }
        }
        BuildingDef IBelongsToBuilding.building
        {
            // The owning building is that of the main building, taken from the first condition.
            get { return mainBuilding.building; }
        }

        /// <summary>
        /// 合成・成長パターン
        /// </summary>
        public BuildingPromotionType type
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// この合成を発動させるのに必要なユーザレベル
        /// </summary>
        public LevelDef level
        {
            get
            {
                return m_level.Value;
            }
        }

        /// <summary>
        /// 必要なアイテムのリスト
        /// </summary>
        public List<ItemModel> items
        {
            get
            {
                // Items, coins, points, time and wall height all come from the level-up data of
                // toParam, so the recipe costs whatever reaching that parameter costs.
                return toParam.GetLevelUpItems().ToList();
            }
        }

        /// <summary>
        /// 必要なコイン
        /// </summary>
        public int needCoin
        {
            get
            {
                return toParam.levelUpCoin;
            }
        }
        /// <summary>
        /// 開発ポイント
        /// </summary>
        public int needPoint {
            get
            {
                return toParam.levelUpPoint;
            }
        }
        /// <summary>
        /// 必要な時間
        /// </summary>
        public ScalableTimeSpan needTime
        {
            get
            {
                return toParam.GetNeedTime();
            }
        }

        /// <summary>
        /// 予定の壁の高さ
        /// </summary>
        public int wallHeight
        {
            get
            {
                return toParam.height;
            }
        }

        /// <summary>
        /// 条件リスト
        /// </summary>
        public List<BuildingPromotionConditionModel> combines
        {
            get
            {
                return m_combines;
            }
        }

        /// <summary>
        /// 合成・成長先
        /// </summary>
        public BuildingParameterDef toParam
        {
            get
            {
                return m_to.Value;
            }
        }

        /// <summary>
        /// 合成・成長先
        /// </summary>
        public BuildingDef to
        {
            get
            {
                return m_to.Value.building;
            }
        }

        public BuildingDef target
        {
            // Same as to, exposed for IHaveTargetBuilding.
            get { return to; }
        }

        /// <summary>
        /// 合成に掛かる料金
        /// </summary>
        public PriceModel price
        {
            get
            {
                // Coins and development points come from the target parameter, with the second
                // amount fixed at zero, plus its level-up items.
                return new PriceModel( needCoin, 0, needPoint, items );
            }
        }

        /// <summary>
        /// 合成が実行可能な閾値
        /// </summary>
        public float promotionthreshold
        {
            get
            {
                // Fixed at 1.0. As a result, a RANKUP recipe needs every people-receiving building
                // involved to be at a full people rate.
                return 1.0f;
            }
        }

        /// <summary>
        /// 合成・成長が実行可能な場合の実行優先順位。
        /// 基本は合成・成長レシピの掲載順序で実行されるが何でも優先したいレシピは
        /// xmlで上に設定しなくてもコントロールできる。
        /// </summary>
        public float priority
        {
            get
            {
                // Equals the number of conditions in the recipe.
                return m_combines.Count;
            }
        }

        /// <summary>
        /// 合成・成長のメインの施設情報
        /// </summary>
        public BuildingParameterDef mainBuilding
        {
            get
            {
                if( m_combines.IsNullOrEmpty() ) {
                    return null;
                }

                // The first condition names the main building; the rest are materials.
                return m_combines.First().building;
            }
        }

        /// <summary>
        /// 合成・成長のサブ施設
        /// </summary>
        public IEnumerable<BuildingPromotionConditionModel> materials
        {
            get
            {
                if( m_combines.IsNullOrEmpty() ) {
                    return new List<BuildingPromotionConditionModel>();
                }

                return m_combines.Skip( 1 );
            }
        }

        /// <summary>
        /// サーバーと同じロジックでハッシュを割り当てる
        /// </summary>
        /// <returns></returns>
        public List<string> GenerateHashes()
        {
            // Produces one fresh hash per material, in material order; the material values
            // themselves are not used.
            return this.materials.Select(x => HashGenerator.defaultGenerator.Generate()).ToList();
        }
        /// <summary>
        /// 建物に対する成長先を取得する
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public static BuildingPromotionDef Get( IHasBuildingParameter building )
        {
            // 今のランクがなんであろうともランキングをしているレシピを取得するとして運用してみる
            if( building.buildingParam.GetNext() != null ) {
                return null;
            }

            // Reached only when the parameter is the last level of its building. Returns the first
            // recipe listed for that building, of any type, or null.
            return Indexer<BuildingIndexer>().Get<BuildingPromotionDef>( building.buildingParam.building ).FirstOrDefault();
        }

        /// <summary>
        /// 建物に対する成長先を取得する
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public static IEnumerable<BuildingPromotionDef> GetAll( BuildingDef building )
        {
            return Indexer<BuildingIndexer>().Get<BuildingPromotionDef>( building );
        }

        /// <summary>
        /// 建物に対するランクアップ先を取得する
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public static BuildingPromotionDef GetRankUp( IHasBuildingParameter building )
        {
            // 今のランクがなんであろうともランキングをしているレシピを取得するとして運用してみる
            if( building.buildingParam.GetNext() != null ) {
                return null;
            }

            // Like Get, but only considers RANKUP recipes.
            return Indexer<BuildingIndexer>().Get<BuildingPromotionDef>( building.buildingParam.building ).Where( x => x.type == BuildingPromotionType.RANKUP ).FirstOrDefault();
        }

        /// <summary>
        /// 建物に対する成長先を取得する
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public static IEnumerable<BuildingPromotionDef> GetPromotions( IHasBuildingParameter building )
        {
            if( building.buildingParam.GetNext() != null ) {
                // Yields nothing while a higher level of the same building remains. Otherwise it
                // yields every PROMOTION-type recipe, filtered lazily.
                return Enumerable.Empty<BuildingPromotionDef>();
            }

            return Indexer<BuildingIndexer>().Get<BuildingPromotionDef>( building.buildingParam.building ).Where( x => x.type == BuildingPromotionType.PROMOTION );
        }

        /// <summary>
        /// 今の建物から成長できる最大の施設リスト(プレビュー用)
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public static List<BuildingDef> GetAllPromoteBuilding( BuildingDef building )
        {
            // Breadth-first walk over the promotion graph. The loop bound rereads Count, so
            // buildings appended during a pass are visited later, and targets already in the list
            // are filtered out, so the walk ends once no new destination appears. For example,
            // with promotions A→B, A→C and B→C, the result is [A, B, C].
            var builds = new List<BuildingDef>();
            builds.Add( building );
            for( var i = 0; builds.Count > i; ++i ) {
                var b = builds[i];
                var newBuilds =
                    Indexer<BuildingIndexer>()
                    .Get<BuildingPromotionDef>( b )
                    .Select( p => p.to )
                    .Where( pb => !builds.Contains( pb ) );

                // プロモーション後の施設リストを上乗せして重複を外すと増える分が無くなったらおしまい
                builds.AddRange( newBuilds );
            }

            return builds;
        }

        /// <summary>
        /// 今の建物から成長できる最後の施設を取得する
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public static BuildingDef GetLastPromoteBuilding( BuildingDef building )
        {
            BuildingPromotionDef promote;
            // Follows only the first recipe of each building, so where several branches exist this
            // returns the end of the first-listed branch.
            while( ( promote = GetAll( building ).FirstOrDefault() ) != null ) {
                building = promote.to;
            }

            return building;
        }

        /// <summary>
        /// この合成の目標を指定している
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public static IEnumerable<BuildingPromotionDef> GetTarget( BuildingDef building )
        {
            // Recipes whose target is this building, taken from the target-building index.
            return Indexer<TargetBuildingIndexer>().GetTarget<BuildingPromotionDef>( building );
        }

        /// <summary>
        /// 成長もしくは合成を作成する
        /// </summary>
        /// <param name="buildings"></param>
        /// <param name="building"></param>
        /// <returns></returns>
        public PromotionContext CreatePromotion( Buildings buildings, BuildingModel building )
        {
            // Only the recipe's main building can start it, and only when it is completed, not
            // already marked for promotion or removal, and free of a happening effect. Any failed
            // check returns null.
            if( building.buildingParam != mainBuilding ) {
                return null;
            }

            if( !building.completed ) {
                return null;
            }

            if( building.toBePromotedOrRemoved ) {
                return null;
            }

            var hasHappeningEffect = building.hasHappeningEffect;
            if( hasHappeningEffect ) {
                return null;
            }

            var onSelf = CreatePromotionOnSelf( buildings, building );	// onSelf.first: 合成元の右回転状態
            var rotate = onSelf.first;					                // onSelf.second: 材料リストのIEnumerableを返す
            // Succeeds when materials were found. For RANKUP recipes, the main building and every
            // material must also either receive no people or have a people rate of at least
            // promotionthreshold; other types ignore people rates. For example, a RANKUP whose
            // main building receives people at rate 0.8 fails.
            var succeeded = ( onSelf.second != null ) &&
                ( type != BuildingPromotionType.RANKUP ||
                ( ( !building.ReceivePeople() || building.peopleRate >= promotionthreshold ) &&
                  onSelf.second.All( x => !x.ReceivePeople() || x.peopleRate >= promotionthreshold ) ) );

            // The XOR turns the absolute rotation that fitted into a flag for whether the building
            // flips. With current rotation true and a fit found at false the flag is true; a fit
            // at the current rotation gives false.
            return new PromotionContext( this, building, onSelf.second, building.rotation ^ rotate, succeeded );
        }

        /// <summary>
        /// Try orders for the two rotations: the building's current rotation is always tried first,
        /// then the other.
        /// </summary>
        readonly static bool[] rotations = { false, true };
        readonly static bool[] revRotations = { true, false };
        /// <summary>
        /// Shared empty material list returned for single-condition recipes, so it is the same
        /// instance on every such call.
        /// </summary>
        readonly static List<BuildingModel> empty = new List<BuildingModel>();
        public STuple<bool, List<BuildingModel>> CreatePromotionOnSelf( Buildings buildings, BuildingModel building )
        {
            // 合成条件がひとつだけの場合特殊ケースとして判定する（自身がベース建物で回転状態を維持し、成長できる）
            if( combines != null && combines.Count == 1 )
            {
                // With one condition there are no materials, so the building promotes in place and
                // keeps its current rotation.
                return STuple.Create( building.rotation, empty );
            }

            // 今の施設からの合成。回転パターンを試す
            List<BuildingModel> onSelf;

            foreach( var rotateNext in ( building.rotation == false ) ? rotations : revRotations ) {
                if( TestShape( buildings, building, rotateNext, out onSelf ) ) {
                    return STuple.Create( rotateNext, onSelf );
                }
            }

            // No rotation fits; the null material list makes CreatePromotion report the recipe as
            // not succeeded.
            return STuple.Create( false, ( List<BuildingModel> )null );
        }

        /// <summary>
        /// Checks every condition at its offset from the main building's position. A building must
        /// stand there, satisfy the condition, belong to the same user, lie inside the result's
        /// footprint for rotateNext, and share no cell with earlier matches. The footprint is the
        /// target building's shape for that rotation, anchored at the main building's position.
        /// </summary>
        private bool TestShape( Buildings buildings, BuildingModel building, bool rotateNext, out List<BuildingModel> models )
        {
            models = null;
            // ここからの全体像をチェック
            var list = new List<BuildingModel>();
            var area = new HashSet<Vector2>();
            var pos = building.pos;
            var shape = new RectArea( pos, to.GetTemporary().GetShape( rotateNext ) );

            foreach( var cond in m_combines ) {
                // 施設が重なっていないかどうか
                var other = buildings.GetAt( pos + cond.pos );

                // 場所が空いていればダメ
                if( other == null ) {
                    return false;
                }

                // 指定した施設ではないと、やっぱりダメ
                if( !cond.IsValid( other ) ) {
                    return false;
                }

                // 同じプレイヤーのものじゃなくてもダメ
                if( other.user.id != building.user.id ) {
                    return false;
                }

                // その施設に収まって無くてもやっぱりダメ
                if( !shape.Contains( other.GetArea() ) ) {
                    return false;
                }

                // すでに確認済みの場所があってもダメ
                foreach( var p in other.GetArea() ) {
                    if( !area.Add( p ) ) {
                        return false;
                    }
                }

                // ようやくokかな。なんとも判断できないので復帰するまでここ
                list.Add( other );
            }

            // 合成用の土地の形に合わせて条件を満たしているかを見る
            models = list.Skip( 1 ).ToList();
            return true;
        }


        static bool MatchShape( RectArea shape, IEnumerable<RectArea> shapes )
        {
            // 該当する形に一致するかどうか
            return shapes.All( x => shape.Contains( x ) );
        }

        /// <summary>
        /// Document keys read by Deserialize: "buildingPromotionTriggers" fills m_combines and
        /// "buildingParamId" fills the target parameter.
        /// </summary>
        private static DicKey __m_type = new DicKey( "type" );
        private static DicKey __m_level = new DicKey( "levelId" );
        private static DicKey __m_combines = new DicKey( "buildingPromotionTriggers" );
        private static DicKey __m_to = new DicKey( "buildingParamId" );
        private static DicKey __m_id = new DicKey( "id" );
        private static DicKey __m_compatibleVersion = new DicKey( "v" );
    }

}
